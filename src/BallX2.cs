/*
 * x2-typed ball that reports itself to OffBallAddScore once it is snapped into the grid.
 */
using UnityEngine;

public class BallX2 : Ball {


  protected override void SetTypeBall() {
    typeBall = TypeBall.x2;
  }
  protected override void ActionFeatureWhenCollisionMap() {
    OffBallAddScore.instan.SetObjAddScore(this.gameObject);
  }
}
