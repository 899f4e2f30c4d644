/*
 * Builds a checkerboard of eggs under parentEnemy, then moves this object down step by step,
 * revealing queued hidden eggs as they drop below GameData.posYToDisplayBall and registering them
 * in GameData's display lists. Start1 must run first: it copies the grid constants, publishes the
 * prefab lists to GameData, builds the board and starts the descent. One move coroutine is kept in
 * cor_ME; every MoveAddEggs call stops it, and a nonzero direction starts a new one. When the
 * lowest displayed ball falls below yCheckEndGame, the board halts and a countdown flickers that
 * row, then ends the game unless CheckChangeSpeedMove first finds the lowest ball back above the
 * line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreatAndMoveBall : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; later instances leave it unchanged.
    /// </summary>
    public static CreatAndMoveBall instan;
    [SerializeField] private GameObject parentEnemy, obj_BirdAddNewBall, obj_EndGame;
    [SerializeField] private float yCheckIncreaseSpeed, yCheckEndGame;
    [SerializeField] private Animator animator_BGBomb;
    [SerializeField] private List<GameObject> lis_ObjEnemy1 = new List<GameObject>();
    [SerializeField] private List<GameObject> lis_ObjBallBomb, lis_ObjBallX2, lis_ObjBallX4, lis_ObjBallArrow, lis_ObjBallShake;
    private List<GameObject> lis_EggOff = new List<GameObject>();
    /// <summary>
    /// Filled from GameData's constants by SetParameterDefault; CreatListPosition receives them as
    /// parameters of the same names.
    /// </summary>
    private static int disX, disY, scaleFix, mapWith, mapHeigh;

    private float speedMove;
    /// <summary>
    /// True while an end-game countdown may be cancelled; CheckChangeSpeedMove clears it when it
    /// cancels the countdown or starts a speed-up.
    /// </summary>
    private bool isCollisionYEndGame;
    private GameObject ballMinY;
    /// <summary>
    /// Balls flickering during the countdown; MoveAddEggs re-enables their renderers before
    /// clearing the list.
    /// </summary>
    private List<GameObject> lisBallMinY = new List<GameObject>();
    private Coroutine cor_ME, cor_DelayEndGame, cor_Flicker, cor_Speed;




    private void Awake()
    {
        if (instan == null) { instan = this; }
    }
    public void Start1()
    {
        // Must come before CreatListPosition, whose arguments are these copied static values.
        SetParameterDefault();
        SetGameData();
        lis_EggOff = CreatListPosition(lis_ObjEnemy1, mapWith, mapHeigh, scaleFix, disX, disY);
        MoveAddEggs(-1);
        CheckChangeSpeedMove();
    }
    void SetGameData()
    {
        // These assignments share the list objects, so GameData and this component see the same
        // contents.
        GameData.lis_BallToCall = lis_ObjEnemy1;
        GameData.obj_ParentEgg = parentEnemy;
        GameData.obj_prefabBirdAddNewBall = obj_BirdAddNewBall;

        GameData.lis_ObjBallArrow = lis_ObjBallArrow;
        GameData.lis_ObjBallBomb = lis_ObjBallBomb;
        GameData.lis_ObjBallShake = lis_ObjBallShake;
        GameData.lis_ObjBallX2 = lis_ObjBallX2;
        GameData.lis_ObjBallX4 = lis_ObjBallX4;
    }
    void SetParameterDefault()
    {
        speedMove = GameData.speedMoveBall;
        disX = GameData.disX;
        disY = GameData.disY;
        scaleFix = GameData.scaleFix;
        mapWith = GameData.mapWith;
        mapHeigh = GameData.mapHeigh;
    }
    public void MoveUpWhenBomb()
    {
        if (cor_Speed != null) { StopCoroutine(cor_Speed); }
        StartCoroutine(MoveUpBombAndDown());
    }
    IEnumerator MoveUpBombAndDown()
    {
        // Direction 88 moves the board up by speedMove * 88 = 0.88 units per step with the default
        // 0.01, for about 0.08 s before normal descent resumes.
        MoveAddEggs(88);
        animator_BGBomb.enabled = true;
        yield return new WaitForSeconds(0.08f);
        MoveAddEggs(-1);
    }
    public void CheckChangeSpeedMove()
    {
        ballMinY = ObjBallMinY();
        if (ballMinY != null)
        {
            GameData.ballYMin = ballMinY.transform.position.y;
            // When the lowest ball is above yCheckIncreaseSpeed, the board descends at four times
            // the speed (0.04 per step with the default) for 3.68 s; each call while it stays high
            // restarts that window.
            if (ballMinY.transform.position.y > yCheckIncreaseSpeed)
            {
                if (cor_Speed != null) { StopCoroutine(cor_Speed); }
                cor_Speed = StartCoroutine(MoveInAndDe());
                isCollisionYEndGame = false;
            }
            // During a countdown, a lowest ball back above yCheckEndGame resumes normal descent,
            // which also stops the countdown and the flicker.
            if (isCollisionYEndGame)
            {
                if (ballMinY.transform.position.y > yCheckEndGame)
                {
                    MoveAddEggs(-1);
                    isCollisionYEndGame = false;
                }
            }
        }

    }
    IEnumerator MoveInAndDe()
    {
        MoveAddEggs(-4);
        yield return new WaitForSeconds(3.68f);
        MoveAddEggs(-1);
    }
    /// <summary>
    /// Linear scan for the lowest displayed ball; null entries are skipped and an empty list gives
    /// null. Starting at 10000 means a ball at or above that height is never picked.
    /// </summary>
    private GameObject ObjBallMinY()
    {
        GameObject objResult = null;
        var lis_ObjBall = GameData.GetLisObjBallDisplay();
        float yMin = 10000;
        foreach (var obj in lis_ObjBall)
        {
            if (obj != null)
            {
                if (obj.transform.position.y < yMin)
                {
                    yMin = obj.transform.position.y;
                    objResult = obj;
                }
            }
        }
        return objResult;
    }
    /// <summary>
    /// A nonzero direction sets the per-step move to speedMove * direction (negative is down),
    /// restores flickering balls and cancels the countdown; zero leaves the board still and starts
    /// the countdown.
    /// </summary>
    private void MoveAddEggs(int direction = -1)
    {
        if (cor_ME != null) { StopCoroutine(cor_ME); }
        if (direction != 0)
        {
            if (cor_Flicker != null) { StopCoroutine(cor_Flicker); }
            if (lisBallMinY.Count > 0)
            {
                foreach (GameObject obj in lisBallMinY)
                {
                    obj.GetComponent<SpriteRenderer>().enabled = true;
                }
                lisBallMinY.Clear();
            }
            if (cor_DelayEndGame != null) { StopCoroutine(cor_DelayEndGame); }
            cor_ME = StartCoroutine(MoveEggs(speedMove * direction));
        }
        else
        {
            // Lets CheckChangeSpeedMove cancel the countdown if the eggs move back up. A running
            // speed-up is stopped, so its end can't cancel it.
            if (cor_Speed != null) { StopCoroutine(cor_Speed); }
            isCollisionYEndGame = true;
            cor_DelayEndGame = StartCoroutine(DelayGameOver());
        }
    }
    IEnumerator DelayGameOver()
    {
        // Gathers the lowest ball and every displayed ball whose y is within 0.1 of it, that is,
        // its row. ballMinY is non-null here because MoveEggs checks it before calling
        // MoveAddEggs(0).
        lisBallMinY.Clear();
        lisBallMinY.Add(ballMinY);
        var lisObj = GameData.GetLisObjBallDisplay();
        foreach (var obj in lisObj)
        {
            if (obj != null && Mathf.Abs(obj.transform.position.y - ballMinY.transform.position.y) < 0.1f)
            {
                lisBallMinY.Add(obj);
            }
        }
        cor_Flicker = StartCoroutine(FlickerObj(lisBallMinY));

        //Play Sound Warning
        try { CallSound.instan.PlaySound(CallSound.instan.getClip._Warning, TypeOnOffSound.SoundSingle); } catch { };

        // The sound calls swallow any exception so the countdown goes on. The wait uses scaled
        // time, so the 4.8 s countdown stops while Time.timeScale is 0.
        yield return new WaitForSeconds(GameData.timeDelayEndgame);
        if (cor_Flicker != null) { StopCoroutine(cor_Flicker); };

        // Sound
        try { CallSound.instan.PlaySound(CallSound.instan.getClip._EndGame, TypeOnOffSound.SoundSingle); } catch { };

        Debug.Log("END GAME");
        // Once isEndGame is set, StateManager ignores further input.
        GameData.isEndGame = true;
        obj_EndGame.SetActive(true);

    }
    /// <summary>
    /// Loops until stopped from outside: 0.5 s shown, 0.5 s hidden, toggling only the
    /// SpriteRenderer so the objects stay active.
    /// </summary>
    IEnumerator FlickerObj(List<GameObject> lis_Obj)
    {
        float timeDelay = 0.5f;
        while (true)
        {
            foreach (var obj in lis_Obj)
            {
                obj.SetActive(true);
                obj.GetComponent<SpriteRenderer>().enabled = true;
            }
            yield return new WaitForSeconds(timeDelay);
            foreach (var obj in lis_Obj)
            {
                obj.GetComponent<SpriteRenderer>().enabled = false;
                obj.SetActive(true);
            }
            yield return new WaitForSeconds(timeDelay);
        }
    }

    /// <summary>
    /// Ends once the queue of hidden eggs is empty, after which the board stops moving. The 0.001 s
    /// wait resumes at most once per frame, so the speed is per step, not per second.
    /// </summary>
    IEnumerator MoveEggs(float speed)
    {
        while (lis_EggOff.Count > 0)
        {
            if (ballMinY != null)
            {
                if (ballMinY.transform.position.y < yCheckEndGame)
                {
                    MoveAddEggs(0);
                }
            }
            transform.position += new Vector3(0, speed, 0);
            // Only the queue head is tested; the queue is in ascending row order, so the lowest
            // hidden egg is revealed first, at most one per step.
            GameObject obj_EggSet = lis_EggOff[0];
            if (obj_EggSet.transform.position.y < GameData.posYToDisplayBall)
            {
                // A revealed egg gets a random colour from the first typeEggMax prefabs at reveal
                // time, replacing the one it was built with.
                int rdEgg = Random.Range(0, GameData.typeEggMax);
                obj_EggSet.name = lis_ObjEnemy1[rdEgg].name;
                var spr = lis_ObjEnemy1[rdEgg].GetComponent<SpriteRenderer>().sprite;
                obj_EggSet.GetComponent<SpriteRenderer>().sprite = spr;
                // Shake eggs also show the new colour on child 1.
                if (obj_EggSet.GetComponent<BallInterface>().GetTypeBall() == TypeBall.Shake)
                {
                    obj_EggSet.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = spr;
                }
                obj_EggSet.SetActive(true);
                // The grid position is the rounded local position, which matches the integer Pos
                // given to eggs shown at build time.
                GameData.AddNewBallToDisplay(obj_EggSet, new Pos(Mathf.RoundToInt(obj_EggSet.transform.localPosition.x), Mathf.RoundToInt(obj_EggSet.transform.localPosition.y)));
                lis_EggOff.RemoveAt(0);
            }
            yield return new WaitForSeconds(0.001f);
        }
    }
    #region Creat Map
    private List<GameObject> CreatListPosition(List<GameObject> lis_ObjEnemy, int mapWith, int mapHeigh, float scaleFix, float disX, float disY)
    {
        List<GameObject> lis_Result = new List<GameObject>();
        // The parent's 1/scaleFix scale paired with w * scaleFix on each child keeps the child's
        // prefab scale, while a local step of disX = 127 becomes 127 / 200 = 0.635 units once the
        // parent's scale applies.
        parentEnemy.transform.localScale = new Vector3(1 / scaleFix, 1 / scaleFix, 0);
        int spawnBallShake = 0;
        int spawnBallShakeNext = 10;
        // Rows i run 0..mapWith along y and columns j 0..mapHeigh along x, both inclusive; only
        // cells with i + j odd get an egg, so row 0 uses j = 1, 3, ..., 15 and row 1 uses j = 0,
        // 2, ..., 16.
        for (int i = 0; i <= mapWith; ++i)
        {
            for (int j = 0; j <= mapHeigh; ++j)
            {
                if ((i % 2 == 0 && j % 2 == 1) || (i % 2 == 1 && j % 2 == 0))
                {
                    // rdEgg indexes both lis_ObjEnemy and lis_ObjBallShake, so each needs at least
                    // typeEggMax entries.
                    int rdEgg = Random.Range(0, GameData.typeEggMax);
                    spawnBallShake++;
                    GameObject prefabBall;
                    // The counter first passes the threshold at the 11th egg; each time, the
                    // threshold grows by 4 to 15 and a Shake egg of the same colour index is
                    // placed with a 1-in-3 chance.
                    if (spawnBallShake > spawnBallShakeNext)
                    {
                        spawnBallShakeNext += Random.Range(4, 16);
                        if (Random.Range(0, 3) == 1)
                        {
                            prefabBall = lis_ObjBallShake[rdEgg];
                        }
                        else
                        {
                            prefabBall = lis_ObjEnemy[rdEgg];
                        }
                    }
                    else
                    {
                        prefabBall = lis_ObjEnemy[rdEgg];
                    }
                    GameObject obj_Egg = Instantiate(prefabBall);
                    // Resetting the name drops the "(Clone)" suffix that Instantiate adds, so
                    // names match the prefab names, as they do on reveal.
                    obj_Egg.name = prefabBall.name;
                    obj_Egg.tag = "Ball";
                    // The prefab scale is cast to int, so a scale of 1.5 becomes 1 before scaleFix
                    // is applied.
                    int w = (int)obj_Egg.transform.localScale.x;
                    int h = (int)obj_Egg.transform.localScale.y;
                    obj_Egg.transform.SetParent(parentEnemy.transform);
                    obj_Egg.transform.localScale = new Vector3(w * scaleFix, h * scaleFix, 0);
                    int x = Mathf.RoundToInt(j * disX);
                    int y = Mathf.RoundToInt(i * disY);
                    obj_Egg.transform.localPosition = new Vector3(x, y, 0);
                    obj_Egg.GetComponent<Ball>().isSetPos = true;
                    // Eggs above the reveal height start inactive and join the returned queue; the
                    // rest are registered for display at once.
                    if (obj_Egg.transform.position.y > GameData.posYToDisplayBall)
                    {
                        lis_Result.Add(obj_Egg);
                        obj_Egg.SetActive(false);
                    }
                    else
                    {
                        GameData.AddNewBallToDisplay(obj_Egg, new Pos(x, y));
                    }
                    obj_Egg.GetComponent<BallInterface>().SetPosThis();
                }
            }
        }
        return lis_Result;
    }
    #endregion
}
