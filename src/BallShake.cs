/*
 * Shake-typed ball that keeps the base class's empty snap hook.
 */
using UnityEngine;

public class BallShake : Ball {
  protected override void SetTypeBall() {
    typeBall = TypeBall.Shake;
  }
}
