/*
 * A launched ball freezes on its first contact with a Ball-tagged object. It then snaps to the
 * nearest free hex slot around that object under GameData.obj_ParentEgg, registers the slot with
 * GameData and runs the subclass hook ActionFeatureWhenCollisionMap. Subclasses set typeBall in
 * SetTypeBall during Awake. Until isSetPos is set, a trigger hit on an object whose name contains
 * "NBNB" makes this ball and that object fall instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour, BallInterface {
  [HideInInspector]
  public bool isSetPos;
  [HideInInspector]
  public Pos posThis;
  protected TypeBall typeBall;
  protected Rigidbody2D rigid;
  /// <summary>
  /// GetPosToStop returns this when no neighbour slot is left, and AutoSetPosThis then places the
  /// ball there.
  /// </summary>
  protected Pos posNull = new Pos(-1000, -1000);

  public void SetPosThis() {
    // The casts truncate toward zero, so a local x of 31.7 gives 31.
    int x = (int)transform.localPosition.x;
    int y = (int)transform.localPosition.y;
    posThis = new Pos(x, y);
  }
  public TypeBall GetTypeBall() {
    return typeBall;
  }
  protected virtual void SetTypeBall() {

  }
  protected virtual void ActionFeatureWhenCollisionMap() {

  }
  protected void Awake() {
    SetTypeBall();
    rigid = GetComponent<Rigidbody2D>();
  }
  protected void OnBecameInvisible() {
    // Leaving the screen sideways keeps the ball active; only exits above posYToDisplayBall + 1 or
    // below y 0 deactivate it.
    if (transform.position.y > GameData.posYToDisplayBall + 1 || transform.position.y < 0) gameObject.SetActive(false);
  }
  protected void OnTriggerEnter2D(Collider2D coll) {
    if (!isSetPos) {
      if (coll.gameObject.name.Contains("NBNB")) {
        // The mover is taken from the hit collider's grandparent and stopped before both objects
        // fall.
        coll.gameObject.transform.parent.parent.GetComponent<ObjMove>().StopMoveBird();
        BallFalling(this.gameObject);
        BallFalling(coll.gameObject);
      }
    }
  }
  /// <summary>
  /// The object becomes a falling visual: it is detached, its collider and sprite are turned off,
  /// gravity is scaled by GameData.speedFalling with no constraints, and its first child is shown.
  /// </summary>
  void BallFalling(GameObject obj) {
    obj.transform.SetParent(null);
    obj.GetComponent<CircleCollider2D>().enabled = false;
    obj.GetComponent<SpriteRenderer>().enabled = false;
    var _rigid = obj.GetComponent<Rigidbody2D>();
    _rigid.mass = 1;
    _rigid.gravityScale = GameData.speedFalling;
    _rigid.constraints = RigidbodyConstraints2D.None;
    obj.transform.GetChild(0).gameObject.SetActive(true);
  }
  protected void OnCollisionEnter2D(Collision2D coll) {
    // The FreezeAll check keeps a second contact in the same flight from running the snap again.
    if (!isSetPos && coll.gameObject.tag == "Ball" && rigid.constraints != RigidbodyConstraints2D.FreezeAll) {
      rigid.velocity = new Vector2(0, 0);
      rigid.constraints = RigidbodyConstraints2D.FreezeAll;
      AutoSetPosThis(coll.gameObject);
    }
  }

  protected void AutoSetPosThis(GameObject objBall) {
    isSetPos = true;
    transform.rotation = Quaternion.Euler(0, 0, 0);
    // Reparenting comes before localPosition is read, so the nearest-slot distances use the grid's
    // own space.
    transform.SetParent(GameData.obj_ParentEgg.transform);
    transform.localScale = new Vector3(GameData.scaleFix, GameData.scaleFix, 0);
    List<Pos> list = GetListPosAround(objBall);
    Pos posToStop = GetPosToStop(list, transform.localPosition);
    transform.localPosition = new Vector3(posToStop.x, posToStop.y, transform.localPosition.z);
    posThis = posToStop;
    GameData.AddNewBallToDisplay(this.gameObject, posThis);
    gameObject.tag = "Ball";
    if (gameObject.transform.childCount >= 2) gameObject.transform.GetChild(1).transform.localPosition = new Vector3(0, 0, -1);
    if (!GameData.IsScenePlayClassic()) {
      if (transform.localPosition.y > 1984) {
        Debug.Log("BUG SET VI TRI QUA GIOI GIAN");
      }
    }
    ActionFeatureWhenCollisionMap();
  }
  /// <summary>
  /// Distances are sorted in a copy, and the smallest is looked up with IndexOf in the unsorted
  /// list, so ties go to the earlier candidate; distances [5, 3, 3] return index 1.
  /// </summary>
  protected Pos GetPosToStop(List<Pos> lis_pos, Vector2 thisPos) {
    List<float> lisDistance = new List<float>();
    List<float> lisDistanceSort = new List<float>();

    if (lis_pos.Count > 0) {

      foreach (var pos in lis_pos) {
        float distance = Vector2.Distance(thisPos, new Vector2(pos.x, pos.y));
        lisDistance.Add(distance);
        lisDistanceSort.Add(distance);
      }
      lisDistanceSort.Sort();
      return lis_pos[lisDistance.IndexOf(lisDistanceSort[0])];
    }
    return posNull;

  }

  /// <summary>
  /// Builds six hex neighbours: two on the same row at ±2·disX and four diagonals at ±disX, ±disY.
  /// Left slots are kept only when x ≥ 0, right slots only when x ≤ disX·mapHeigh, and occupied
  /// slots are dropped.
  /// </summary>
  protected List<Pos> GetListPosAround(GameObject obj_Ball) {
    Pos posAimThis = new Pos();
    // A placed ball gives its stored slot; any other object gives its truncated local position.
    if (obj_Ball.GetComponent<Ball>() != null) {
      posAimThis = obj_Ball.GetComponent<Ball>().posThis;
    } else {
      posAimThis.x = (int)obj_Ball.transform.localPosition.x;
      posAimThis.y = (int)obj_Ball.transform.localPosition.y;
    }
    List<Pos> list = new List<Pos>();
    list.Clear();
    int maxX = GameData.disX * GameData.mapHeigh;
    Pos posCheck = new Pos(posAimThis.x - 2 * GameData.disX, posAimThis.y);
    if (posCheck.x >= 0 && CheckBallFromPos(posCheck) == false) list.Add(posCheck);
    posCheck = new Pos(posAimThis.x - GameData.disX, posAimThis.y - GameData.disY);
    if (posCheck.x >= 0 && CheckBallFromPos(posCheck) == false) list.Add(posCheck);
    posCheck = new Pos(posAimThis.x + GameData.disX, posAimThis.y - GameData.disY);
    if (posCheck.x <= maxX && CheckBallFromPos(posCheck) == false) list.Add(posCheck);
    posCheck = new Pos(posAimThis.x + 2 * GameData.disX, posAimThis.y);
    if (posCheck.x <= maxX && CheckBallFromPos(posCheck) == false) list.Add(posCheck);
    posCheck = new Pos(posAimThis.x + GameData.disX, posAimThis.y + GameData.disY);
    if (posCheck.x <= maxX && CheckBallFromPos(posCheck) == false) list.Add(posCheck);
    posCheck = new Pos(posAimThis.x - GameData.disX, posAimThis.y + GameData.disY);
    if (posCheck.x >= 0 && CheckBallFromPos(posCheck) == false) list.Add(posCheck);
    if (!GameData.IsScenePlayClassic()) {
      // Outside the classic scene, slots above y 1984 are removed; i-- keeps the index on the
      // element that shifted down.
      for (int i = 0; i < list.Count; i++) {
        if (list[i].y > 1984) {
          list.RemoveAt(i);
          i--;
        }
      }
    }
    return list;
  }

  /// <summary>
  /// A slot counts as taken when any displayed position is within GameData.epsilon of it.
  /// </summary>
  protected bool CheckBallFromPos(Pos pos) {
    if (!GameData.IsScenePlayClassic() && pos.y > 1984) return false;
    foreach (var posCheck in GameData.GetLisPosDisplay()) {
      if (Vector2.Distance(new Vector2(posCheck.x, posCheck.y), new Vector2(pos.x, pos.y)) < GameData.epsilon) return true;
    }
    return false;
  }

}
