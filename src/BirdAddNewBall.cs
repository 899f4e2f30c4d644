/*
 * Keeps one held ball under this object at pos_LocalHoldBall, and GameData.typeEggMax picks both
 * its prefab and its sprite. The first HoldNewBall call creates the ball; later calls reuse the
 * first child by moving, reskinning and reactivating it. SetPosChild only resets that child's
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdAddNewBall : MonoBehaviour {
  [SerializeField]
  private Vector3 pos_LocalHoldBall;
  [SerializeField]
  List<GameObject> lis_ObjNewPrefab;
  [SerializeField]
  List<Sprite> lis_SpriteBall;

  /// <summary>
  /// Giữ trứng thêm
  /// </summary>
  public void HoldNewBall() {
    if (transform.childCount == 0) {
      // typeEggMax must be a valid index into both lis_ObjNewPrefab and lis_SpriteBall.
      var objChild = lis_ObjNewPrefab[GameData.typeEggMax];
      var objClone = Instantiate(objChild);
      // Copying the prefab's name drops the "(Clone)" suffix that Instantiate adds.
      objClone.name = objChild.name;
      objClone.transform.SetParent(transform);
      objClone.transform.localPosition = pos_LocalHoldBall;
      objClone.transform.localScale = objChild.transform.localScale;
      objClone.GetComponent<SpriteRenderer>().sprite = lis_SpriteBall[GameData.typeEggMax];
    } else {
      transform.GetChild(0).gameObject.transform.localPosition = pos_LocalHoldBall;
      transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = lis_SpriteBall[GameData.typeEggMax];
      transform.GetChild(0).gameObject.SetActive(true);
    }
  }
  public void SetPosChild() {
    transform.GetChild(0).gameObject.transform.localPosition = pos_LocalHoldBall;
  }
}
