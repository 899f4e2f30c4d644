/*
 * Plain ball that reports itself to OffBallAddScore when snapped into the grid.
 */
using UnityEngine;

public class BallNormal : Ball {
  void Start() {
    // There is a one-in-three chance that the third child, if it is named with "phao", is shown
    // tilted between -40 and 30 degrees.
    if (UnityEngine.Random.Range(0, 3) == 0) {
      var _tra = transform.GetChild(2);
      if (_tra != null && _tra.gameObject.name.Contains("phao")) {
        _tra.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-40f, 30f));
        _tra.gameObject.SetActive(true);
      }
    }

  }
  protected override void SetTypeBall() {
    typeBall = TypeBall.normal;
  }
  protected override void ActionFeatureWhenCollisionMap() {
    OffBallAddScore.instan.SetObjAddScore(this.gameObject);
  }
}
