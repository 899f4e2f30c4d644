/*
 * Bomb-typed ball that, once snapped, passes itself and GameData.numberEggBrokenWhenBomb to
 * OffBallAddScore.
 */
using UnityEngine;

public class BallBomb : Ball {
  protected override void SetTypeBall() {
    typeBall = TypeBall.bomb;
  }
  protected override void ActionFeatureWhenCollisionMap() {
    OffBallAddScore.instan.SetObjAddScore(this.gameObject, GameData.numberEggBrokenWhenBomb);
  }
}
