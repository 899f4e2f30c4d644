/*
 * Deactivates its object timeDestroy seconds after Start, using Invoke with the method name.
 */
using UnityEngine;

public class OffObjInTime : MonoBehaviour
{
    [SerializeField] private float timeDestroy;
    private void Start()
    {
        Invoke("SetOff", timeDestroy);
    }
    private void SetOff()
    {
        gameObject.SetActive(false);
    }
}
