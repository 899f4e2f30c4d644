/*
 * Arrow-typed ball that hands itself to OffBallAddScore once it is snapped into the grid.
 */
using UnityEngine;

public class BallArrow : Ball {
  protected override void SetTypeBall() {
    typeBall = TypeBall.arrow;
  }
  protected override void ActionFeatureWhenCollisionMap() {
    OffBallAddScore.instan.SetObjAddScore(this.gameObject);
  }
}
