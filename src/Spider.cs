/*
 * Swaps the spider's sprite between the changed and normal images of a SpriteOnOff pair; the first
 * instance to run Start becomes instan.
 */
using UnityEngine;

public class Spider : MonoBehaviour
{
    public static Spider instan;
    [SerializeField] private SpriteRenderer spriterenderer_Spider;
    [SerializeField] private SpriteOnOff spr_Spider;

    private void Start()
    {
        // Set in Start, so code running before this Start sees null.
        if (instan == null) { instan = this; }
    }
    public void OnOffSpider(bool isOn)
    {
        if (isOn)
        {
            spriterenderer_Spider.sprite = spr_Spider.spr_Change;
        }
        else
        {
            spriterenderer_Spider.sprite = spr_Spider.spr_Normal;
        }
    }
}
