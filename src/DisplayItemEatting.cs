/*
 * Runs the arrow, x2 and x4 power-up effects through coroutines, with one handle for the arrow and
 * one shared by x2 and x4. instan is set in Awake to the first instance. DisplayObj holds back
 * both the visual and the countdown until a check area is clear, then shows the item, waits, hides
 * it and runs the callback that restores the GameData flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DisplayItemEatting : MonoBehaviour {
  public static DisplayItemEatting instan;
  [SerializeField]
  GameObject obj_ArrowRotation, obj_X2Rotation, obj_X4Rotation;
  [SerializeField]
  Transform tra_PointCheck;
  Coroutine cor_Arrow, cor_X;
  void Awake() {
    if (instan == null) instan = this;
  }
  /// <summary>
  /// Each effect shows the spider and a rotating item until its timer ends, then restores its flag.
  /// A newer arrow, or a newer x2 or x4, ends the earlier one's timer; the spider sleeps once none
  /// is left.
  /// </summary>
  public void OnItem(TypeBall type) {
    if (type == TypeBall.arrow) {
      Debug.Log("Băt đàu time arrow");
      Spider.instan.OnOffSpider(true);
      GameData.isArrowing = true;
      // A stopped run never reaches its callback, so the new run's callback is the one that clears
      // cor_Arrow and isArrowing.
      if (cor_Arrow != null) StopCoroutine(cor_Arrow);
      cor_Arrow = StartCoroutine(DisplayObj(obj_ArrowRotation, GameData.timeDisplayArrow, () => {
        GameData.isArrowing = false;
        cor_Arrow = null;
        if (cor_X == null) Spider.instan.OnOffSpider(false);
        Debug.Log("Het time arrow");
      }));
    }
    if (type == TypeBall.x2) {
      Debug.Log("Băt đàu time X2");
      Spider.instan.OnOffSpider(true);
      GameData.scoreX = 2;
      // StopX hides both multiplier objects because the earlier run may be either kind; its
      // callback is skipped, so scoreX keeps the value just set.
      StopX();
      cor_X = StartCoroutine(DisplayObj(obj_X2Rotation, GameData.timeDiplayX, () => {
        Debug.Log("Het time x2");
        cor_X = null;
        if (cor_Arrow == null) Spider.instan.OnOffSpider(false);
        GameData.scoreX = 1;
      }));
    }
    if (type == TypeBall.x4) {
      Debug.Log("Băt đàu time X4");
      Spider.instan.OnOffSpider(true);
      GameData.scoreX = 4;
      StopX();
      cor_X = StartCoroutine(DisplayObj(obj_X4Rotation, GameData.timeDiplayX, () => {
        GameData.scoreX = 1;
        cor_X = null;
        if (cor_Arrow == null) Spider.instan.OnOffSpider(false);
      }));
    }
  }
  void StopX() {
    if (cor_X == null) return;
    StopCoroutine(cor_X);
    obj_X2Rotation.SetActive(false);
    obj_X4Rotation.SetActive(false);
  }
  IEnumerator DisplayObj(GameObject obj, float timeDisplay, System.Action actionCallBack = null) {
    // The loop waits frame by frame while any collider on layer mask 1, the Default layer,
    // overlaps a radius-2 circle at tra_PointCheck; the display timer starts only after that.
    while (Physics2D.OverlapCircle(tra_PointCheck.position, 2, 1)) {
      yield return null;
    }
    obj.SetActive(true);
    yield return new WaitForSeconds(timeDisplay);
    obj.SetActive(false);
    if (actionCallBack != null) actionCallBack();
  }

}
