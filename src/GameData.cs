/*
 * Holds shared static game state: grid and timing constants, the prefab lists published by
 * CreatAndMoveBall, per-round flags, and two parallel lists of displayed balls and their grid
 * positions. Saved progress, the player name and the server high score go through PlayerPrefs with
 * fixed keys and defaults. ResetStatic returns the round flags and counters to their defaults and
 * empties the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameData : MonoBehaviour
{
    // Method Static call
    public static TypeBall typeBallCallNext;
    public static GameObject obj_ParentEgg, obj_EggToGun, obj_prefabBirdAddNewBall;
    public static List<GameObject> lis_BallToCall = new List<GameObject>();
    public static List<GameObject> lis_ObjBallBomb, lis_ObjBallX2, lis_ObjBallX4, lis_ObjBallArrow, lis_ObjBallShake;
    /// <summary>
    /// Index k of this list and of lis_PosBallDisplay describe the same ball; every add and removal
    /// touches both at that index.
    /// </summary>
    private static List<GameObject> lis_ObjBallDisplay = new List<GameObject>();
    private static List<Pos> lis_PosBallDisplay = new List<Pos>();

    // Auto Resets
    public static float posYToDisplayBallAdventure = 9.5f, timeStartGame = -100;
    public static bool isEndGame = false, isEatBallShake = false, isDisplayBirdAddNewBall = false, isArrowing = false;
    public static int scoreX = 1, typeEggMax = 3;
    public static float ballYMin = 1000;
    /// <summary>
    /// Clear empties the list objects themselves, so lists assigned from CreatAndMoveBall's
    /// serialized fields are emptied there too; timeStartGame is not reset here.
    /// </summary>
    public static void ResetStatic()
    {
        isEndGame = false;
        typeBallCallNext = TypeBall.normal;

        posYToDisplayBallAdventure = 9.5f;
        isEatBallShake = false;
        isDisplayBirdAddNewBall = false;
        isArrowing = false;
        scoreX = 1;
        typeEggMax =3;
        ballYMin = 1000;

        obj_ParentEgg = null;
        obj_EggToGun = null;
        obj_prefabBirdAddNewBall = null;

        if (lis_ObjBallBomb != null)
        {
            lis_ObjBallBomb.Clear();
        }
        if (lis_ObjBallX2 != null)
        {
            lis_ObjBallX2.Clear();
        }
        if (lis_ObjBallX4 != null)
        {
            lis_ObjBallX4.Clear();
        }
        if (lis_ObjBallArrow != null)
        {
            lis_ObjBallArrow.Clear();
        }
        if (lis_ObjBallShake != null)
        {
            lis_ObjBallShake.Clear();
        }
        if (lis_BallToCall != null)
        {
            lis_BallToCall.Clear();
        }
        if (lis_ObjBallDisplay != null)
        {
            lis_ObjBallDisplay.Clear();
        }
        if (lis_PosBallDisplay != null)
        {
            lis_PosBallDisplay.Clear();
        }
    }

    // Static Const
    public static readonly int disX = 127, disY = 248, scaleFix = 200, mapWith = 168, mapHeigh = 16, scoreInOneEgg = 10, numberEggBrokenWhenBomb = 10;
    /// <summary>
    /// CreatAndMoveBall uses speedMoveBall as the per-step move and timeDelayEndgame as the
    /// end-game countdown in seconds.
    /// </summary>
    public static readonly float epsilon = 0.1f, posYToDisplayBall = 14
        , posYToBallOnScreen = 11, posYToDisplayBomb = 0, speedFalling = 3, forceGun = 0.24f, speedMoveBall = 0.01f, timeStepBomb = 186, timeStepBallX = 100, timeStepBallArrow = 150
        , timeDiplayX = 48, timeDisplayArrow = 68, timeDelayEndgame = 4.8f;
    public static bool IsScenePlayClassic()
    {
        if (SceneManager.GetActiveScene().name.Equals("PlayClassic"))
        {
            return true;
        }
        return false;
    }
    #region Data Map
    public static void SetMapUnlock(int m)
    {
        PlayerPrefs.SetInt("UnlockMap", m);

    }
    /// <summary>
    /// The unlocked map defaults to 1 when nothing has been saved.
    /// </summary>
    public static int GetMapUnlock()
    {
        return PlayerPrefs.GetInt("UnlockMap", 1);
    }

    public static int typeMoveAdventure = 1;
    public static int mapToPlayAdventure = 1;
    public static void SetStarMap(int mapIndex, int star)
    {
        // The key is the prefix plus the index, for example StarMap3 for map 3; unsaved maps
        // report 0 stars.
        PlayerPrefs.SetInt("StarMap" + mapIndex, star);
    }
    public static int GetStarInMap(int mapIndex)
    {
        return PlayerPrefs.GetInt("StarMap" + mapIndex, 0);
    }
    #endregion

    #region Client Data
    public static void SetNameClient(string name)
    {
        PlayerPrefs.SetString("NameClient", name);
    }
    public static string GetNameClient()
    {
        // With no saved name, each call makes a new random name from User_1000 to User_9999999,
        // because the integer maximum of Random.Range is exclusive; nothing is stored until
        // SetNameClient.
        return PlayerPrefs.GetString("NameClient", "User_" + Random.Range(1000, 10000000));
    }
    public static void SetHighestScoreSever(int score)
    {
        PlayerPrefs.SetInt("HighestScoreServer", score);
    }
    public static int GetHighestScoreSever()
    {
        // Defaults to 1000 when no server score has been saved.
        return PlayerPrefs.GetInt("HighestScoreServer", 1000);
    }
    #endregion

    #region Lis Ball Display
    public static void AddNewBallToDisplay(GameObject ball, Pos pos)
    {
        lis_ObjBallDisplay.Add(ball);
        lis_PosBallDisplay.Add(pos);
    }
    /// <summary>
    /// The ball must be in the list, because IndexOf returns -1 otherwise and RemoveAt then throws.
    /// The position is removed first, and both removals use the same index.
    /// </summary>
    public static void MinusBallDisplay(GameObject objBall)
    {
        int indexBall = lis_ObjBallDisplay.IndexOf(objBall);
        lis_PosBallDisplay.RemoveAt(indexBall);
        lis_ObjBallDisplay.RemoveAt(indexBall);
    }
    /// <summary>
    /// Returns the live list, not a copy, so callers see later changes and can make them.
    /// </summary>
    public static List<GameObject> GetLisObjBallDisplay()
    {
        return lis_ObjBallDisplay;
    }
    public static List<Pos> GetLisPosDisplay()
    {
        return lis_PosBallDisplay;
    }
    #endregion
}
