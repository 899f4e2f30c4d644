/*
 * x4-typed ball that reports itself to OffBallAddScore once it is snapped into the grid.
 */
using UnityEngine;

public class BallX4 : Ball {


  protected override void SetTypeBall() {
    typeBall = TypeBall.x4;
  }
  protected override void ActionFeatureWhenCollisionMap() {
    OffBallAddScore.instan.SetObjAddScore(this.gameObject);
  }
}
