/*
 * Loads the Home scene when a mouse click on this object's collider is released.
 */
using UnityEngine;

public class ButtonWhenPause : MonoBehaviour
{
    private void OnMouseUp()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }

}
