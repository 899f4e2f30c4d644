/*
 * Runs the end-of-game screen: it shows the player name, the best score and this round's score,
 * and handles taps on the name label and on the home and replay buttons. On the first run, tracked
 * by a PlayerPrefs flag, it assigns a random name and opens name input without submitting the
 * score. On later runs it sends the score in an HTTP GET request and tries to show an interstitial
 * ad. Update ignores taps while the input panel is open and keeps the name label in step with
 * GameData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using System;
using TMPro;

/// <summary>
/// Groups a pause button object with its normal and paused sprites. It is Serializable so Unity can
/// show and save it as a field.
/// </summary>
[Serializable]
public class BtnPause
{
    public GameObject obj_Pause;
    public Sprite spr_Normal;
    public Sprite spr_Pause;
}

public class EndGame : MonoBehaviour
{
    public static EndGame instan;
    [SerializeField]
    private GameObject objInputName;
    [SerializeField]
    private TextMeshPro tex_Name;
    [SerializeField]
    private TextMeshPro tex_HighestScore;
    [SerializeField]
    private TextMeshPro tex_ScorePlayer;
    [SerializeField]
    private SpriteOnOff spr_HomeBtn;
    [SerializeField]
    private SpriteOnOff spr_ReplayBtn;
    /// <summary>
    /// Filled by the 3D Physics.Raycast in Update, so the tappable labels and buttons need 3D
    /// colliders.
    /// </summary>
    private RaycastHit hit;

    private void Start()
    {
        if (instan == null)
        {
            instan = this;
        }
        tex_Name.text = GameData.GetNameClient();
        tex_HighestScore.text = GameData.GetHighestScoreSever().ToString();
        tex_ScorePlayer.text = OffBallAddScore.instan.GetScore().ToString();

        // The flag defaults to 0, so only the very first end screen takes this branch before it is
        // set to 1. No score is submitted on that run.
        if (PlayerPrefs.GetInt("LanDauChoiGame", 0) == 0)
        {
            // Random.Range with ints excludes the upper bound, so the suffix runs from 1000 to
            // 9999999.
            GameData.SetNameClient("User_" + UnityEngine.Random.Range(1000, 10000000));
            objInputName.SetActive(true);
            objInputName.GetComponent<InputName>().OnInput();
            PlayerPrefs.SetInt("LanDauChoiGame", 1);
        }
        else
        {                       
            //send score len
            StartCoroutine(SubmitScore(OffBallAddScore.instan.GetScore(),GameData.GetNameClient()));
            try
            {
                // The empty catch swallows any exception from the ad call, so the end screen
                // carries on either way.
                AdController.instan.ShowIntertitial();
            }
            catch { }
        }
    }

    void Update()
    {
        // This early return also skips the name sync at the bottom while the input panel is open.
        if (objInputName.activeInHierarchy)
            return;
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                GameObject _gameObj = hit.collider.gameObject;
                if (_gameObj == tex_Name.gameObject)
                {
                    objInputName.SetActive(true);
                    objInputName.GetComponent<InputName>().OnInput();
                }
                else if (_gameObj.name == spr_HomeBtn.nameButton)
                {
                    CallSound.instan.PlaySound(CallSound.instan.getClip._btn, TypeOnOffSound.SoundSingle);
                    _gameObj.GetComponent<SpriteRenderer>().sprite = spr_HomeBtn.spr_Change;
                    SceneManager.LoadScene("Home");
                }
                else if (_gameObj.name == spr_ReplayBtn.nameButton)
                {
                    CallSound.instan.PlaySound(CallSound.instan.getClip._btn, TypeOnOffSound.SoundSingle);
                    _gameObj.GetComponent<SpriteRenderer>().sprite = spr_ReplayBtn.spr_Change;
                    SceneManager.LoadScene("LoadGame");
                }
            }
        }
        try
        {
            // Checked every frame, so a name changed through InputName appears on the label once
            // the panel closes.
            if (!tex_Name.text.Equals(GameData.GetNameClient()))
            {
                tex_Name.text = GameData.GetNameClient();
            }
        }
        catch { }
    }

    public IEnumerator SubmitScore(int score, string name)
    {
        JsonAd jsonAd = new JsonAd();
        // The name is URL-escaped and the score is appended as a plain integer.
        string url = "http://scores.example/pririvel_php/Services/Rank_postion.php?timeStamp=13789409&uOS=Android&pId=" + jsonAd.pId + "&tId=" + jsonAd.tId + "&uName=" + WWW.EscapeURL(name ?? string.Empty) + "&uScore=" + score +
            "&uId=" + SystemInfo.deviceUniqueIdentifier +
            "&uAvatar=123&uFacebookId=123456";
        WWW www = new WWW(url);
        // Yielding the WWW waits until the request finishes. The response is not read, only
        // disposed.
        yield return www;
        www.Dispose();
    }
}
