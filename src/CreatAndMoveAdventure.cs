using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adventure twin of CreatAndMoveBall: puts the chosen map's eggs under parentEnemy and scrolls the
/// grid down, moving the anchor line GameData.posYToDisplayBallAdventure with it. The map is won
/// when no egg is left and lost when the lowest egg drops below yCheckEndGame.
/// </summary>
public class CreatAndMoveAdventure : MonoBehaviour
{
    public static CreatAndMoveAdventure instan;
    [SerializeField] private GameObject parentEnemy, obj_EndGame;
    [SerializeField] private float yCheckEndGame;
    [SerializeField] private List<GameObject> lis_ObjEnemy1 = new List<GameObject>();
    [SerializeField] private List<GameObject> lis_ObjBallBomb, lis_ObjBallX2, lis_ObjBallX4, lis_ObjBallArrow, lis_ObjBallShake;
    /// <summary>
    /// One prefab a map; its children are eggs placed in grid units, rows 0 to 8.
    /// </summary>
    [SerializeField] private List<GameObject> lis_ObjMap = new List<GameObject>();
    private Coroutine cor_ME;

    private void Awake()
    {
        if (instan == null) { instan = this; }
    }
    public void Start1()
    {
        SetGameData();
        CreatMap(lis_ObjMap[GameData.mapToPlayAdventure - 1]);
        MoveAddEggs(-1);
        CheckChangeSpeedMove();
    }
    void SetGameData()
    {
        GameData.lis_BallToCall = lis_ObjEnemy1;
        GameData.obj_ParentEgg = parentEnemy;

        GameData.lis_ObjBallArrow = lis_ObjBallArrow;
        GameData.lis_ObjBallBomb = lis_ObjBallBomb;
        GameData.lis_ObjBallShake = lis_ObjBallShake;
        GameData.lis_ObjBallX2 = lis_ObjBallX2;
        GameData.lis_ObjBallX4 = lis_ObjBallX4;
    }
    /// <summary>
    /// Moves the map's eggs under parentEnemy, which shrinks by 1/scaleFix as in classic, keeping
    /// their grid positions, and puts them on display.
    /// </summary>
    void CreatMap(GameObject obj_MapPrefab)
    {
        float scaleFix = GameData.scaleFix;
        parentEnemy.transform.localScale = new Vector3(1 / scaleFix, 1 / scaleFix, 0);
        GameObject obj_Map = Instantiate(obj_MapPrefab);
        while (obj_Map.transform.childCount > 0)
        {
            Transform tra_Egg = obj_Map.transform.GetChild(0);
            Vector3 pos = tra_Egg.localPosition;
            tra_Egg.SetParent(parentEnemy.transform);
            tra_Egg.localPosition = pos;
            tra_Egg.localScale = new Vector3(scaleFix, scaleFix, 0);
            GameObject obj_Egg = tra_Egg.gameObject;
            obj_Egg.tag = "Ball";
            obj_Egg.GetComponent<Ball>().isSetPos = true;
            obj_Egg.GetComponent<BallInterface>().SetPosThis();
            GameData.AddNewBallToDisplay(obj_Egg, obj_Egg.GetComponent<Ball>().posThis);
        }
    }
    public void MoveUpWhenBomb()
    {
        StartCoroutine(MoveUpBombAndDown());
    }
    IEnumerator MoveUpBombAndDown()
    {
        MoveAddEggs(88);
        yield return new WaitForSeconds(0.08f);
        MoveAddEggs(-1);
    }
    /// <summary>
    /// No egg left wins the map; the lowest egg below yCheckEndGame loses it.
    /// </summary>
    public void CheckChangeSpeedMove()
    {
        GameObject ballMinY = null;
        foreach (var obj in GameData.GetLisObjBallDisplay())
        {
            if (ballMinY == null || obj.transform.position.y < ballMinY.transform.position.y) ballMinY = obj;
        }
        if (ballMinY == null)
        {
            EndMap(true);
            return;
        }
        GameData.ballYMin = ballMinY.transform.position.y;
        if (GameData.ballYMin < yCheckEndGame)
        {
            EndMap(false);
        }
    }
    private void EndMap(bool isWin)
    {
        if (GameData.isEndGame) { return; }
        GameData.isEndGame = true;
        obj_EndGame.SetActive(true);
        if (isWin)
        {
            obj_EndGame.GetComponent<EndGameAdventure>().Win();
        }
        else
        {
            obj_EndGame.GetComponent<EndGameAdventure>().GameOver();
        }
    }
    private void MoveAddEggs(int direction)
    {
        if (cor_ME != null) { StopCoroutine(cor_ME); }
        cor_ME = StartCoroutine(MoveEggs(GameData.speedMoveBall * direction));
    }
    /// <summary>
    /// Each step moves the grid and the top row's anchor line together, until the map ends.
    /// </summary>
    IEnumerator MoveEggs(float speed)
    {
        while (!GameData.isEndGame)
        {
            transform.position += new Vector3(0, speed, 0);
            GameData.posYToDisplayBallAdventure += speed;
            CheckChangeSpeedMove();
            yield return new WaitForSeconds(0.001f);
        }
    }
}
