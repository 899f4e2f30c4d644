/*
 * Spins obj_Rotation and moves it along its local up on each unpaused frame; the speeds are per
 * frame.
 */
using UnityEngine;

public class ItemRotation : MonoBehaviour {

  [SerializeField]
  GameObject obj_Rotation;
  [SerializeField]
  float speedMove, speedRotate;
  void Update() {
    if (Time.timeScale == 0) return;
    obj_Rotation.transform.eulerAngles += new Vector3(0, 0, speedRotate);
    obj_Rotation.transform.Translate(Vector2.up * speedMove);

  }
}
