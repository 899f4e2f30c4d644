/*
 * Aims the cannon at the held mouse or touch point and launches the loaded ball. Update rotates
 * the cannon only while SetOnOffRotateFolowMouse has switched rotation on, and first picks one of
 * two arrow objects from GameData.isArrowing. FireBall detaches GameData.obj_EggToGun, frees its
 * Rigidbody2D, pushes it along the cannon's up axis and then clears that shared slot.
 */
using UnityEngine;

// pao
public class Cannons : MonoBehaviour
{
    public static Cannons instan;
    [SerializeField]
    private GameObject[] arr_ArrowObj;
    private GameObject obj_Arrow;
    private float forceGun;
    private bool isRotateFolowMouse;
    private float angleOld;
    private void Awake()
    {
        if (instan == null)
            instan = this;
        // Index 0 is the usual arrow and index 1 the one used while GameData.isArrowing is set, so
        // the array needs at least two entries.
        obj_Arrow = arr_ArrowObj[0];
        // Read once here, so a later change to GameData.forceGun does not reach this cannon.
        forceGun = GameData.forceGun;
    }

    void Update()
    {
        if (isRotateFolowMouse)
        {
            if (GameData.isArrowing)
            {
                arr_ArrowObj [0].SetActive(false);
                obj_Arrow = arr_ArrowObj[1];
            }
            else
            {
                arr_ArrowObj[1].SetActive(false);
                obj_Arrow = arr_ArrowObj[0];
            }
            RotateFlowMouse();
        }

    }

    /// <summary>
    /// on/off xoay cannons theo vi tri cham man hinh cua nguoi choi
    /// </summary>
    ///
    public void SetOnOffRotateFolowMouse(bool isOn)
    {
        isRotateFolowMouse = isOn;
        if (isOn)
        {
            obj_Arrow.SetActive(true);
        }
        else
        {
            obj_Arrow.SetActive(false);
        }
    }
    /// <summary>
    /// set qua bong ra khoi cannons
    /// </summary>
    public void FireBall()
    {
        GameObject obj = GameData.obj_EggToGun;
        obj.transform.SetParent(null);
        obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        // transform.up was aligned with the touch direction by RotateFlowMouse, so the ball leaves
        // along the aimed line with a push of forceGun.
        obj.GetComponent<Rigidbody2D>().AddForce(transform.up * forceGun);
        GameData.obj_EggToGun = null;
    }

    /// <summary>
    /// xoay theo vi tri click man hinh
    /// </summary>
    private void RotateFlowMouse()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Vector2.Angle is unsigned (0 to 180). A touch straight above gives 90, which becomes
            // a local z of 0, and a touch to the right gives 0, which becomes -90.
            float angle = Vector2.Angle(mousePos - transform.position, new Vector2(1, 0));
            transform.localEulerAngles = new Vector3(0f, 0f, angle - 90f);
            obj_Arrow.SetActive(true);
            if(obj_Arrow == arr_ArrowObj[1] && angle != angleOld)
            {
                // Switching the object off and on again makes its OnEnable run once more whenever
                // the aim angle has changed.
                obj_Arrow.SetActive(false);
                obj_Arrow.SetActive(true);
            }
            angleOld = angle;

        }
    }
}
