/*
 * Chooses the next ball, shows it in the holder animation and places a copy in the cannon. Start1
 * must be called first. It caches the ball prefab lists from GameData, picks the held ball from
 * GameData.typeBallCallNext, and instantiates it under the cannon mount, storing it in
 * GameData.obj_EggToGun for Cannons.FireBall. In the classic scene the chosen prefab is held as
 * is. Elsewhere a plain ball is matched by sprite to one currently on the map, avoiding the
 * previous sprite when it can.
 */
using System.Collections.Generic;
using UnityEngine;

//con khunglaw
public class DinosaurAddBall : MonoBehaviour
{
    public static DinosaurAddBall instan;
    [SerializeField]
    private Transform tra_PosCannon;
    [SerializeField]
    private SpriteRenderer spren_BallHollInAnimation;
    [SerializeField]
    private GameObject objBGBomb;
    [SerializeField]
    private Animator ani_DinosaurSmail;
    List<GameObject> lis_Ball = new List<GameObject>();
    private List<GameObject> lis_objballBomb;
    private List<GameObject> lis_objballX2;
    private List<GameObject> lis_objballX4;
    private List<GameObject> lis_objballArrow;
    private Animator ani;
    private GameObject obj_BallHolding;
    private bool isBomb;
    /// <summary>
    /// Sprite of the previously held ball outside the classic scene, used so the same colour is not
    /// offered twice in a row.
    /// </summary>
    private Sprite sprOld;
    public void Start1()
    {
        if (instan == null)
        {
            instan = this;
        }
        ani = GetComponent<Animator>();
        SetUpBall();
        SetNewBall();
        SetBallToGun();
    }
    public void Smail()
    {
        ani_DinosaurSmail.enabled = true;
    }
    /// <summary>
    /// Lay lis bong
    /// </summary>
    private void SetUpBall()
    {
        lis_Ball = GameData.lis_BallToCall;
        lis_objballBomb = GameData.lis_ObjBallBomb;
        lis_objballX2 = GameData.lis_ObjBallX2;
        lis_objballX4 = GameData.lis_ObjBallX4;
        lis_objballArrow = GameData.lis_ObjBallArrow;
    }
    /// <summary>
    /// chay ani goi bong va add bong vao qung
    /// </summary>
    public void AddNewBall()
    {      
        // Only fires the animator trigger; SetNewBall and SetBallToGun are not called from here.
        ani.SetTrigger("isAniDinasour");
    }

    /// <summary>
    /// gan trang thai bong goi toi
    /// </summary>
    private void SetNewBall()
    {
        isBomb = false;
        if (GameData.typeBallCallNext == TypeBall.bomb)
        {
            // Bombs draw from the whole bomb list. The other kinds use GameData.typeEggMax as the
            // exclusive upper index, so those lists need at least typeEggMax entries.
            SetBallHold(lis_objballBomb[Random.Range(0, lis_objballBomb.Count)]);
            // SetBallToGun reads this flag, shows the bomb background once and clears the flag.
            isBomb = true;
        }
        else if (GameData.typeBallCallNext == TypeBall.arrow)
        {
            SetBallHold(lis_objballArrow[Random.Range(0,GameData.typeEggMax)]);
        }
        else if (GameData.typeBallCallNext == TypeBall.x2)
        {
            SetBallHold(lis_objballX2[Random.Range(0, GameData.typeEggMax)]);
        }
        else if (GameData.typeBallCallNext == TypeBall.x4)
        {
            SetBallHold(lis_objballX4[Random.Range(0, GameData.typeEggMax)]);
        }
        else
        {
            SetBallHold(lis_Ball[Random.Range(0, GameData.typeEggMax)]);
        }         
    }

    /// <summary>
    /// goi lai random vao cot holding
    /// </summary>
    /// <param name="obj"></param>
    private void SetBallHold(GameObject obj)
    {
        // Only the classic branch uses obj. The other branch ignores it and picks from the balls
        // on the map instead.
        if (GameData.IsScenePlayClassic())
        {
            obj_BallHolding = obj;
            spren_BallHollInAnimation.sprite = obj_BallHolding.GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            //lay cac vien ngoi tren map choi trong adventure
            List<GameObject> lis_ObjEggOnDisplaySkipEgg = GameData.GetLisObjBallDisplay();
            //kiem tra count phai >0 moi random
            if (lis_ObjEggOnDisplaySkipEgg.Count > 0)
            {
                //random 1 trong so lis_ObjEggOnDisplaySkipEgg tren map (khac trang)
                int rdEgg = Random.Range(0, lis_ObjEggOnDisplaySkipEgg.Count);
                Sprite sprBallRD = lis_ObjEggOnDisplaySkipEgg[rdEgg].GetComponent<SpriteRenderer>().sprite;
                // A repeat of the previous sprite is redrawn only when the map has more than one
                // candidate. For a draw of index 0 the redraw is taken from 1..Count-1, and for
                // the last index from 0..Count-2. Otherwise the previous neighbour is used, so
                // with Count 5 and rdEgg 3 index 2 is taken.
                if (obj_BallHolding != null && sprBallRD == sprOld && lis_ObjEggOnDisplaySkipEgg.Count > 1)
                {
                    if (rdEgg == 0)
                    {
                        sprBallRD = lis_ObjEggOnDisplaySkipEgg[Random.Range(1, lis_ObjEggOnDisplaySkipEgg.Count)].GetComponent<SpriteRenderer>().sprite;
                    }
                    else if (rdEgg == lis_ObjEggOnDisplaySkipEgg.Count - 1)
                    {
                        sprBallRD = lis_ObjEggOnDisplaySkipEgg[Random.Range(0, lis_ObjEggOnDisplaySkipEgg.Count - 1)].GetComponent<SpriteRenderer>().sprite;
                    }
                    else
                    {
                        sprBallRD = lis_ObjEggOnDisplaySkipEgg[rdEgg - 1].GetComponent<SpriteRenderer>().sprite;
                    }
                }
                else if (lis_ObjEggOnDisplaySkipEgg.Count == 1)
                {
                    // With one candidate there is no alternative, so that sprite is used even if
                    // it repeats.
                    sprBallRD = lis_ObjEggOnDisplaySkipEgg[0].GetComponent<SpriteRenderer>().sprite;
                }

                // Maps the map ball's sprite back to a plain prefab in lis_Ball by sprite
                // equality, taking the first match. If nothing matches, obj_BallHolding keeps its
                // earlier value.
                foreach (GameObject bal in lis_Ball)
                {
                    if (bal.GetComponent<SpriteRenderer>().sprite == sprBallRD)
                    {
                        obj_BallHolding = bal;
                        break;
                    }
                }
                spren_BallHollInAnimation.sprite = obj_BallHolding.GetComponent<SpriteRenderer>().sprite;
                if (obj_BallHolding != null)
                {
                    sprOld = obj_BallHolding.GetComponent<SpriteRenderer>().sprite;
                }
            }
            else
            {
                // With no balls on the map, the holder sprite and obj_BallHolding are left as they
                // were.
                Debug.Log("DA HET BONG DE GOI THEM");
            }
        }
    }
    /// <summary>
    /// set da de o cot goi bong vao cannons
    /// </summary>
    private void SetBallToGun()
    {
        // Spawned with the cannon's rotation so it faces the aim. It is parented to the mount so
        // it moves with it until FireBall detaches it.
        GameObject obj = Instantiate(obj_BallHolding, tra_PosCannon.position, Cannons.instan.gameObject.transform.rotation);
        obj.transform.SetParent(tra_PosCannon);
        // Instantiate appends "(Clone)" to the name. Restoring the prefab name matters because
        // OffBallAddScore finds same-type balls by comparing names.
        obj.name = obj_BallHolding.name;
        GameData.obj_EggToGun = obj;
        if (isBomb)
        {
            objBGBomb.SetActive(true);
            isBomb = false;
        }

    }
}
