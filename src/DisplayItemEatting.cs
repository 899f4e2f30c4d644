using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DisplayItemEatting : MonoBehaviour {
  public static DisplayItemEatting instan;
  [SerializeField]
  GameObject obj_ArrowRotation, obj_X2Rotation, obj_X4Rotation;
  [SerializeField]
  Transform tra_PointCheck;
  void Awake() {
    if (instan == null) instan = this;
  }
  /// <summary>
  /// Each effect shows the spider and a rotating item until its timer ends, then restores its flag.
  /// </summary>
  public void OnItem(TypeBall type) {
    if (type == TypeBall.arrow) {
      Debug.Log("Băt đàu time arrow");
      Spider.instan.OnOffSpider(true);
      GameData.isArrowing = true;
      StartCoroutine(DisplayObj(obj_ArrowRotation, GameData.timeDisplayArrow, () => {
        GameData.isArrowing = false;
        Spider.instan.OnOffSpider(false);
        Debug.Log("Het time arrow");
      }));
    }
    if (type == TypeBall.x2) {
      Debug.Log("Băt đàu time X2");
      Spider.instan.OnOffSpider(true);
      GameData.scoreX = 2;
      StartCoroutine(DisplayObj(obj_X2Rotation, GameData.timeDiplayX, () => {
        Debug.Log("Het time x2");
        Spider.instan.OnOffSpider(false);
        GameData.scoreX = 1;
      }));
    }
    if (type == TypeBall.x4) {
      Debug.Log("Băt đàu time X4");
      Spider.instan.OnOffSpider(true);
      GameData.scoreX = 4;
      StartCoroutine(DisplayObj(obj_X4Rotation, GameData.timeDiplayX, () => {
        GameData.scoreX = 1;
        Spider.instan.OnOffSpider(false);
      }));
    }
  }
  IEnumerator DisplayObj(GameObject obj, float timeDisplay, System.Action actionCallBack = null) {
    // Waits while any collider on layer 1 lies within radius 2 of the check point before starting
    // the timer.
    while (Physics2D.OverlapCircle(tra_PointCheck.position, 2, 1)) {
      yield return null;
    }
    obj.SetActive(true);
    yield return new WaitForSeconds(timeDisplay);
    obj.SetActive(false);
    if (actionCallBack != null) actionCallBack();
  }

}
