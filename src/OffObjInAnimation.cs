/*
 * Lets the object deactivate itself or stop its Animator through two parameterless methods.
 */
using UnityEngine;

public class OffObjInAnimation : MonoBehaviour
{
    private void SetOffThis()
    {
        gameObject.SetActive(false);
    }
    private void SetOffAnimator()
    {
        GetComponent<Animator>().enabled = false;
    }
}
