// Stand-in for the ad service, which is not rebuilt: each ad it would show writes a line.
using UnityEngine;

public enum posAdBanner { Top }

public class AdController : MonoBehaviour
{
    public static AdController instan;

    private void Awake()
    {
        if (instan == null) { instan = this; }
    }
    public void ShowBanner(posAdBanner pos)
    {
        Debug.Log("ad banner " + pos);
    }
    public void ShowIntertitial()
    {
        Debug.Log("ad interstitial");
    }
}
