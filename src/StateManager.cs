/*
 * Turns mouse input into click types and drives a controller for aiming, firing, waiting for the
 * next ball, pause and resume. Update classifies each frame's input. CallStateAuto picks the next
 * state from the current one through SetNextState, and CallMethodState runs that state's action.
 * State 0 exists only before the first input, and state changes stop once GameData.isEndGame is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateManager : MonoBehaviour
{
    [SerializeField] private BtnPause btnPause;
    [SerializeField] private GameObject objDisplayWhenPause;
    private RaycastHit hit;
    /// <summary>
    /// 0 before the first input; then 1 aim, 2 fire, 3 pause, 4 wait for the next ball, 5 resumed.
    /// </summary>
    private int state = 0;


    void Update()
    {
        if (Input.GetMouseButtonUp(0)) // Phai de Up o day de khi keo qua nut Pause ko bi keo bi hieu lam la dang keo
        {
            GameObject objClick = CheckClickBtn();
            // Returning here keeps the same release from also counting as a screen release.
            if (objClick != null && objClick.name == btnPause.obj_Pause.name)
            {
                try { CallSound.instan.PlaySound(CallSound.instan.getClip._btn, TypeOnOffSound.SoundSingle); } catch { };
                CallStateAuto(typeClick.clickPause);
                return;
            }
        }
        // Reported on every frame the button is held, so State1 runs again each frame while
        // aiming.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
        {
            CallStateAuto(typeClick.dragScreen);
        }
        // A release over any collider other than the pause button gives no click type at all.
        if (Input.GetMouseButtonUp(0) && CheckClickBtn() == null)
        {
            CallStateAuto(typeClick.clickUpScreen);
        }
    }
    /// <summary>
    /// Casts a 3D physics ray from the main camera and returns null when nothing is hit.
    /// </summary>
    private GameObject CheckClickBtn()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    public void CallStateAuto(typeClick type)
    {
        if (!GameData.isEndGame)
        {
            // The next state is chosen from the current one, then its method runs even when the
            // state has not changed, save pause (3), which runs once until it is left.
            int stateLast = GetStateIndex();
            SetStateIndex(SetNextState(type));
            if (stateLast != 3 || GetStateIndex() != 3) CallMethodState(GetStateIndex());
        }
    }
    private void State1()
    {
        Cannons.instan.SetOnOffRotateFolowMouse(true);
    }
    private void State2()
    {
        try
        {
            CallSound.instan.PlaySound(CallSound.instan.getClip._GunBall, TypeOnOffSound.SoundSingle);
        }
        catch { };

        Cannons.instan.SetOnOffRotateFolowMouse(false);
        Cannons.instan.FireBall();
        if (GameData.IsScenePlayClassic())
        {
            ControllStateBallItem.instan.SetDisplayItem();
        }
        DinosaurAddBall.instan.AddNewBall();
    }
    private void State3() // Pause
    {
        // A time scale of 0 also freezes scaled-time waits, such as the board's movement and the
        // end-game countdown.
        Time.timeScale = 0;
        Cannons.instan.SetOnOffRotateFolowMouse(false);
        btnPause.obj_Pause.GetComponent<SpriteRenderer>().sprite = btnPause.spr_Pause;
        objDisplayWhenPause.SetActive(true);
        AdController.instan.ShowIntertitial();
    }
    private void State4()
    {
    }
    /// <summary>
    /// Restores time and the normal pause sprite; the next drag goes to aiming or to waiting,
    /// depending on whether a ball is loaded.
    /// </summary>
    private void State5()
    {
        Time.timeScale = 1;
        objDisplayWhenPause.SetActive(false);
        btnPause.obj_Pause.GetComponent<SpriteRenderer>().sprite = btnPause.spr_Normal;

    }
    #region State
    private void ResetStateIndex()
    {
        state = 0;
    }
    private int GetStateIndex()
    {
        return state;
    }
    private void SetStateIndex(int st)
    {
        state = st;
    }
    /// <summary>
    /// Trace: press and hold gives 0 to 1, then 1 to 1 each frame; release gives 1 to 2 and fires;
    /// a drag then gives 2 to 4 until GameData.obj_EggToGun is set, then 4 to 1. A pause click from
    /// 1, 2, 4 or 5 goes to 3, and only another pause click leaves 3, going to 5. From 0 every
    /// click type, pause included, goes to 1.
    /// </summary>
    private int SetNextState(typeClick type)
    {
        switch (GetStateIndex())
        {
            case 1:  //Looking at target
                {
                    if (type == typeClick.clickPause)
                    {
                        return 3;
                    }
                    if (type == typeClick.clickUpScreen)
                    {
                        return 2;
                    }
                    return 1;
                }
            case 2: //Fire state
                {
                    // Aiming resumes only once the next ball is loaded into the gun.
                    if (type == typeClick.dragScreen && GameData.obj_EggToGun != null)
                    {
                        return 1;
                    }
                    if (type == typeClick.clickPause)
                    {
                        return 3;
                    }
                    // Every other event, including a release, moves to the waiting state 4.
                    return 4;
                }
            case 3: // Pause
                {
                    if (type == typeClick.clickPause)
                    {
                        return 5;
                    }
                    return 3;
                }
            case 4: // State delay to shoot
                {
                    if (type == typeClick.clickPause)
                    {
                        return 3;
                    }
                    else if (type == typeClick.dragScreen && GameData.obj_EggToGun != null)
                    {
                        return 1;
                    }
                    return 4;
                }
            case 5:
                {
                    if (type == typeClick.clickPause)
                    {
                        return 3;
                    }
                    else if (type == typeClick.dragScreen && GameData.obj_EggToGun != null)
                    {
                        return 1;
                    }
                    else if (type == typeClick.dragScreen && GameData.obj_EggToGun == null)
                    {
                        return 4;
                    }
                    return 5;
                }
            default:
                {
                    return 1;
                }
        }
    }
    private void CallMethodState(int index)
    {
        switch (index)
        {
            case 1:  //Looking at target
                {
                    State1();
                    break;
                }
            case 2: //Fire state
                {
                    State2();
                    break;
                }
            case 3: //Pause
                {
                    State3();
                    break;
                }
            case 4:
                {
                    State4();
                    break;
                }
            case 5:
                {
                    State5();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    #endregion
}
