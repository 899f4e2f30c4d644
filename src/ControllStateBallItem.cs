/*
 * Sets GameData.typeBallCallNext for the next ball, starting from normal on each call. A pending
 * shake reward launches the add-ball bird; otherwise a bomb is chosen when its timer has passed
 * and the map allows it. A coin flip then checks either the x2/x4 timer or the arrow timer, and a
 * hit there overrides any earlier choice, including a bomb.
 */
using UnityEngine;

public class ControllStateBallItem : MonoBehaviour {
  public static ControllStateBallItem instan;
  [SerializeField]
  GameObject obj_BirdAddNewBall;
  /// <summary>
  /// timeNextBomb starts at 0, so a bomb can come on the first eligible call, while the multiplier
  /// and arrow choices wait until Time.time passes 20 and 60.
  /// </summary>
  float timeNextBomb;
  float timeNextBallX = 20;
  float timeNextBallArrow = 60;
  void Start() {
    if (instan == null) instan = this;
  }
  public void SetDisplayItem() {
    GameData.typeBallCallNext = TypeBall.normal;
    // kiểm tra thời gian tiếp theo xuất hiện có phải quả bom hay không
    if (GameData.isEatBallShake && !GameData.isDisplayBirdAddNewBall) {
      // The reward is used up even when typeEggMax is 7 or more and the bird is not sent.
      GameData.isEatBallShake = false;
      if (GameData.typeEggMax < 7) {
        obj_BirdAddNewBall.SetActive(true);
        obj_BirdAddNewBall.GetComponent<ObjMove>().Move();
      }
    } else if (Time.time > timeNextBomb && checkMapDisplayBomb() == true && !GameData.isDisplayBirdAddNewBall) {
      GameData.typeBallCallNext = TypeBall.bomb;
      timeNextBomb = Time.time + GameData.timeStepBomb;
    }
    if (UnityEngine.Random.Range(0, 2) == 0) {
      if (Time.time > timeNextBallX && GameData.scoreX == 1) {
        GameData.typeBallCallNext = UnityEngine.Random.Range(0, 2) == 1 ? TypeBall.x2 : TypeBall.x4;
        timeNextBallX = Time.time + GameData.timeStepBallX;
      }
    } else if (Time.time > timeNextBallArrow && !GameData.isArrowing) {
      GameData.typeBallCallNext = TypeBall.arrow;
      timeNextBallArrow = Time.time + GameData.timeStepBallArrow;
    }

  }
  bool checkMapDisplayBomb() {
    // A bomb needs a ball above posYToDisplayBomb and typeEggMax of at least 4.
    if (GameData.ballYMin < GameData.posYToDisplayBomb && GameData.typeEggMax >= 4) {
      return true;
    }
    return false;
  }
}
