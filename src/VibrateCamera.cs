/*
 * Shakes a camera transform by jittering its local position. Start calls ActionVibrate every
 * second, and a mouse click on this object's collider calls it too. isVibrate keeps a new shake
 * from starting while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VibrateCamera : MonoBehaviour
{
    /// <summary>
    /// Rung Camera.
    /// </summary>
    [SerializeField]
    private Transform transCameraVibrate;
    public bool isVibrate;
    [SerializeField]
    private int numberVibrate = 10;
    [SerializeField]
    private float epsilonVibrate = 0.03f;
    [SerializeField]
    private float timeWaveChangPos = 0.01f;

    private void Start()
    {
        // The first call comes at once, then one every second for as long as the component runs.
        InvokeRepeating("ActionVibrate", 0, 1);
    }
    public void ActionVibrate()
    {
        if (!isVibrate)
            StartCoroutine(Vibrate());
    }

    private IEnumerator Vibrate()
    {
        isVibrate = true;
        int count = 0;
        float rd = epsilonVibrate;
        Vector3 posCamera = transCameraVibrate.localPosition;
        while (count < numberVibrate)
        {
            count++;
            // Each of the numberVibrate steps offsets x and y from the saved start by up to
            // epsilonVibrate either way. With the defaults that is 10 steps of at least 0.01 s,
            // with offsets within 0.03.
            transCameraVibrate.localPosition = new Vector3(posCamera.x + Random.Range(-rd, rd), posCamera.y + Random.Range(-rd, rd), posCamera.z);
            yield return new WaitForSeconds(timeWaveChangPos);
        }
        isVibrate = false;
        // Restoring the saved position undoes the shake, and also any other move made to this
        // transform during it.
        transCameraVibrate.localPosition = posCamera;

    }

    private void OnMouseDown()
    {
        ActionVibrate();
    }
}
