/*
 * Starts a round when its scene loads: it shows a top banner and starts the classic or adventure
 * board, depending on whether the scene is PlayClassic. Then it starts the dinosaur, records the
 * start time and plays the soundtrack. Failures of the ad and sound calls are swallowed so setup
 * continues.
 */
using UnityEngine;

public class ThreatGame : MonoBehaviour
{
    [SerializeField] private CreatAndMoveBall creatAndMoveBallScript;
    [SerializeField] private CreatAndMoveAdventure creatAndMoveBallScriptAdventure;
    [SerializeField] private DinosaurAddBall dinosaurScript;

    private void Start()
    {
        try { AdController.instan.ShowBanner(posAdBanner.Top); } catch { };
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (sceneName.Equals("PlayClassic"))
        {
            creatAndMoveBallScript.Start1();
        }
        else
        {
            creatAndMoveBallScriptAdventure.Start1();
        }
        dinosaurScript.Start1();
        GameData.timeStartGame = Time.time;

        try { CallSound.instan.PlaySound(CallSound.instan.getClip._SoundTrackGamePlay, TypeOnOffSound.SoundTrack); } catch { };

    }
}
