/*
 * Removes matched or bombed balls, drops any left hanging, and keeps the score. A shot calls
 * SetObjAddScore(ball), which gathers connected same-type balls by breadth-first search over
 * GameData's displayed balls. A bomb calls the overload with a count, which gathers up to that
 * many nearby balls of any type. Groups of three or more are scored and set falling. A third
 * search then spreads from anchor balls near the top to find everything still connected, and the
 * rest fall too. Neighbours are found by local-position offsets of disX and disY within a
 * tolerance, and the classic and adventure scenes differ in tolerance and anchor rules.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class OffBallAddScore : MonoBehaviour
{
    public static OffBallAddScore instan;
    #region Score
    [SerializeField]
    private TextMeshPro textScore;
    [SerializeField]
    private GameObject obj_ScoreAnimationPrefab;
    /// <summary>
    /// Running total for this scene, read by EndGame through GetScore.
    /// </summary>
    private int score;
    #endregion
    private string nameScene;
    /// <summary>
    /// Multiplies GameData.speedFalling for dropped balls. SetCallSound raises it for larger
    /// combos, bombs use 1.5, and it returns to 1 after each drop.
    /// </summary>
    private float speedMuitileFalling = 1;
    private void Awake()
    {
        if(instan == null)
        {
            instan = this;
        }
        // Cached once and used to choose between the classic and adventure board movers.
        nameScene = SceneManager.GetActiveScene().name;
    }
    public int GetScore()
    {
        return score;
    }

    #region Off Ball Same When Add Ball
    // Off and Add Score
    public void SetObjAddScore(GameObject objCheck)
    {
        List<GameObject> lis_ObjSame = BFS(GameData.GetLisObjBallDisplay(), objCheck);
        // Reset before SetCallSound, which raises it to match the size of the group.
        speedMuitileFalling = 1;
        SetCallSound(lis_ObjSame.Count);
        AScoreOffBallFallingLis(lis_ObjSame);
    }
    #endregion

    #region Off Ball When bomb
    public void SetObjAddScore(GameObject objCheck, int numberBallBroken)
    {
        List<GameObject> lis_ObjSame = BFS(GameData.GetLisObjBallDisplay(), objCheck, numberBallBroken, GameData.disX, GameData.disY, GameData.epsilon);
        // Bombs always drop at 1.5 times the base gravity, whatever the number of balls removed.
        speedMuitileFalling = 1.5f;
        AScoreOffBallFallingLis(lis_ObjSame);
        if (nameScene.Equals("PlayClassic"))
        {
            // After a bomb the active scene's mover moves the board up.
            CreatAndMoveBall.instan.MoveUpWhenBomb();
        }
        else
        {
            CreatAndMoveAdventure.instan.MoveUpWhenBomb();
        }
        try
        {
            CallSound.instan.PlaySound(CallSound.instan.getClip._BreakBomb, TypeOnOffSound.SoundSingle);
        }
        catch { }
    }
    #endregion

    #region Off and falling ball
    // Off Eggs After Bomb Explodes or Same eggs off
    private void AScoreOffBallFallingLis(List<GameObject> lis_ObjSame)
    {
        // With fewer than three balls nothing is scored or dropped. The speed check at the end
        // still runs.
        if (lis_ObjSame.Count >= 3)
        {
            AddScore(lis_ObjSame);
            foreach (GameObject objball in lis_ObjSame)
            {
                // off bong ko noi voi vat the
                BallFalling(objball);
                // Each removed ball switches on its first child, and its second child if it has
                // one.
                objball.transform.GetChild(0).gameObject.SetActive(true);
                if (objball.transform.childCount >= 2)
                {
                    objball.transform.GetChild(1).gameObject.SetActive(true);
                }
            }
            // bong nao ko noi voi vat the thi off
            List<GameObject> lis_ObjOntable = BFS(GameData.GetLisObjBallDisplay());
            List<GameObject> lis_ObjBallNeedRemove = new List<GameObject>();
            foreach (GameObject objball in GameData.GetLisObjBallDisplay())
            {
                if (nameScene.Equals("PlayClassic"))
                {
                    if (!lis_ObjOntable.Contains(objball))
                    {
                        lis_ObjBallNeedRemove.Add(objball);
                    }
                }
                else
                {
                    if (!lis_ObjOntable.Contains(objball))
                    {
                        // In adventure only unconnected balls below the display line minus 0.1
                        // fall. With a line at 5, a ball at y 4.95 stays and one at 4.85 drops.
                        if (objball.transform.position.y < (GameData.posYToDisplayBallAdventure - 0.1f))
                        {
                            lis_ObjBallNeedRemove.Add(objball);   
                        }
                    }
                }             
            }
            // Dropping in a separate loop keeps GameData.MinusBallDisplay from running while the
            // displayed list is being enumerated above.
            foreach (GameObject objball in lis_ObjBallNeedRemove)
            {
                BallFalling(objball);
            }
            speedMuitileFalling = 1;
        }
        // Runs whether or not anything was removed, so the mover can re-evaluate its speed after
        // every shot or bomb.
        if (nameScene.Equals("PlayClassic"))
        {
            CreatAndMoveBall.instan.CheckChangeSpeedMove();
        }
        else
        {
            CreatAndMoveAdventure.instan.CheckChangeSpeedMove();
        }
    }
    #endregion

    #region Get Sound
    /// <summary>
    /// Picks a sound and a fall multiplier from the group size. Under 3 gives the add sound. From 3
    /// the dinosaur smiles and the break sound plays at 1.2. Then 4-6 adds Combo1 at 1.2, 7-8
    /// Combo2 at 1.4, 9-10 Combo3 at 1.6, 11-12 Combo4 at 1.7, 13-15 Combo5 at 1.8, 16-20 Combo6 at
    /// 1.86, and above 20 Combo7 at 1.86. Nine balls, for example, give the break sound, Combo3 and
    /// 1.6.
    /// </summary>
    private void SetCallSound(int numberBall)
    {
        speedMuitileFalling = 1;
        try
        {
            if (numberBall >= 3)
            {
                DinosaurAddBall.instan.Smail();
                speedMuitileFalling = 1.2f;
                CallSound.instan.PlaySound(CallSound.instan.getClip._BreakBall, TypeOnOffSound.SoundSingle);
                if (numberBall >= 4)
                {
                    if (numberBall <= 6)
                    {
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo1, TypeOnOffSound.SoundSingle);
                    }
                    else if (numberBall <= 8)
                    {
                        speedMuitileFalling = 1.4f;
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo2, TypeOnOffSound.SoundSingle);
                    }
                    else if (numberBall <= 10)
                    {
                        speedMuitileFalling = 1.6f;
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo3, TypeOnOffSound.SoundSingle);
                    }
                    else if (numberBall <= 12)
                    {
                        speedMuitileFalling = 1.7f;
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo4, TypeOnOffSound.SoundSingle);
                    }
                    else if (numberBall <= 15)
                    {
                        speedMuitileFalling = 1.8f;
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo5, TypeOnOffSound.SoundSingle);
                    }
                    else if (numberBall <= 20)
                    {
                        speedMuitileFalling = 1.86f;
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo6, TypeOnOffSound.SoundSingle);
                    }
                    else
                    {
                        speedMuitileFalling = 1.86f;
                        CallSound.instan.PlaySound(CallSound.instan.getClip._Combo7, TypeOnOffSound.SoundSingle);
                    }
                }
            }
            else
            {
                CallSound.instan.PlaySound(CallSound.instan.getClip._AddEggToMap, TypeOnOffSound.SoundSingle);
            }
        }
        catch { }
    }
    #endregion

    /// <summary>
    /// Applies each busted ball's effect, then adds count times GameData.scoreInOneEgg times
    /// GameData.scoreX and shows that amount in a popup at the group's average position.
    /// </summary>
    private void AddScore(List<GameObject> lis_ObjBust)
    {
        Vector3 posTotal = new Vector3();
        foreach (GameObject obj in lis_ObjBust)
        {
            TypeBall typeBall = obj.GetComponent<BallInterface>().GetTypeBall();
            if (typeBall == TypeBall.normal)
            {
                // GetChild throws when the index is out of range, so every normal ball must have
                // at least three children.
                Transform tra_phao = obj.transform.GetChild(2);
                // An active child named with "phao" has its first child detached, moved 10 units
                // further back in local z, enlarged to 1.2 and shown, and is then hidden itself.
                if (tra_phao != null && tra_phao.gameObject.name.Contains("phao") && tra_phao.gameObject.activeInHierarchy)
                {
                    Transform tra_Text = tra_phao.transform.GetChild(0).transform;
                    tra_Text.SetParent(null);
                    Vector3 vt = tra_Text.localPosition;
                    vt.z += -10f;
                    tra_Text.localPosition = vt;
                    tra_Text.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    tra_Text.gameObject.SetActive(true);
                    tra_phao.gameObject.SetActive(false);
                }
            }
            else
            {
                if (typeBall == TypeBall.arrow)
                {
                    // An arrow ball switches the cannon to the second arrow through
                    // GameData.isArrowing and shows the item indicator.
                    GameData.isArrowing = true;
                    DisplayItemEatting.instan.OnItem(TypeBall.arrow);
                }
                else if (typeBall == TypeBall.Shake)
                {
                    GameData.isEatBallShake = true;
                }
                else if (typeBall == TypeBall.x2)
                {
                    DisplayItemEatting.instan.OnItem(TypeBall.x2);
                }
                else if (typeBall == TypeBall.x4)
                {
                    DisplayItemEatting.instan.OnItem(TypeBall.x4);
                }
            }

            posTotal += obj.transform.position;
        }
        // For example, 5 balls at 10 points each with scoreX 2 give 100, shown as "x2 100". With
        // scoreX 1 only "100" is shown.
        int scoreEggAdd = lis_ObjBust.Count * GameData.scoreInOneEgg * GameData.scoreX;
        // Dividing by Count needs a non-empty list. The only caller passes groups of three or
        // more.
        Vector3 posMainForScore = posTotal / lis_ObjBust.Count;
        GameObject objScoreInstan = Instantiate(obj_ScoreAnimationPrefab, posMainForScore, Quaternion.identity);
        string textAddScore = GameData.scoreX == 1 ? string.Empty + scoreEggAdd : "x" + GameData.scoreX + " " + scoreEggAdd;
        objScoreInstan.transform.GetChild(0).GetComponent<TextMeshPro>().text = textAddScore;
        // The popup is parented to this object.
        objScoreInstan.transform.SetParent(transform);
        score += scoreEggAdd;
        textScore.text = string.Empty + score;
    }

    #region Ball Fall
    //set ball fall
    private void BallFalling(GameObject obj)
    {
        // The collider is turned off so the ball stops touching the board. Lighter mass, scaled
        // gravity and released constraints then let it fall freely.
        obj.GetComponent<CircleCollider2D>().enabled = false;
        Rigidbody2D _rb2D = obj.GetComponent<Rigidbody2D>();
        _rb2D.mass = 0.1f;
        _rb2D.gravityScale = GameData.speedFalling * speedMuitileFalling;
        _rb2D.constraints = RigidbodyConstraints2D.None;
        GameData.MinusBallDisplay(obj);
    }
    #endregion

    #region Collection Same eggs off
    /// <summary>
    /// Bomb search: a breadth-first walk from objCheck over balls of any type. It only accepts
    /// balls below GameData.posYToBallOnScreen in world y and returns as soon as numberEggBroken
    /// balls have been collected. For instance, a limit of 7 returns the first 7 balls reached in
    /// ring order around the bomb.
    /// </summary>
    private List<GameObject> BFS(List<GameObject> lisObjCanCheck, GameObject objCheck , int numberEggBroken, int disX = 127, int disY = 248, float epsilon = 0.2f)
    {
        disX = GameData.disX;
        disY = GameData.disY;
        if (GameData.IsScenePlayClassic())
        {
           epsilon = GameData.epsilon;
        }
        else
        {
            epsilon = 20;
        }
        // Them phan tu dau tien vao hang doi
        Queue<GameObject> que = new Queue<GameObject>();
        que.Clear();
        que.Enqueue(objCheck);
        //la danh sach cac cac explode da visit
        List<GameObject> visited = new List<GameObject>();
        visited.Clear();

        //Loop until the queue is empty
        do
        {
            // Dequeue an explode from the queue
            GameObject obj = que.Dequeue();

            for (int i = 0; i < lisObjCanCheck.Count; i++)
            {
                // Two balls are neighbours either in the same row, with dy within epsilon and dx
                // close to 2*disX, or in an adjacent row, with dx close to disX and dy close to
                // disY. With disX 127, disY 248 and epsilon 20, offsets (254, 0) and (127, 248)
                // qualify, and a ball never matches itself.
                bool isCheckDisY = Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) <= epsilon &&
                    Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX * 2) <= epsilon;
                bool isCheckDisX = Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX) <= epsilon &&
                    Mathf.Abs(Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) - disY) <= epsilon;
                if(!isCheckDisY && !isCheckDisX)
                {
                    continue;
                }
                  
                // Kiem trra explode [a] nao currently ko trong visited list
                if (lisObjCanCheck[i].transform.position.y < GameData.posYToBallOnScreen && !visited.Contains(lisObjCanCheck[i]))
                {
                    que.Enqueue(lisObjCanCheck[i]);
                    //mark this node as visited
                    visited.Add(lisObjCanCheck[i]);
                    // The cap is checked after each addition, so the result never holds more than
                    // numberEggBroken balls.
                    if (visited.Count >= numberEggBroken)
                    {
                        return visited;
                    }
                }
            }

        } while (que.Count > 0);

        return visited;
    }

    /// <summary>
    /// Match search: collects the connected group sharing objCheck's type, using the same neighbour
    /// offsets as the other searches. Outside the classic scene a ball counts as the same type by
    /// name or by sprite, and duplicates are detected by world position. In classic only the name
    /// counts, balls must be below posYToBallOnScreen, and duplicates are detected by reference.
    /// </summary>
    private List<GameObject> BFS(List<GameObject> lisObjCanCheck, GameObject objCheck,  int disX = 127, int disY = 248, float epsilon = 20f)
    {
        disX = GameData.disX;
        disY = GameData.disY;
        // Them phan tu dau tien vao hang doi
        Queue<GameObject> que = new Queue<GameObject>();
        que.Clear();
        que.Enqueue(objCheck);
        //la danh sach cac cac explode da visit
        List<GameObject> visited = new List<GameObject>();
        visited.Clear();

        Vector3 vecCheck = objCheck.transform.localPosition;
        vecCheck.z = 0;
        // The shot ball's local z is set to 0 before the search starts.
        objCheck.transform.localPosition = vecCheck;
        if (!GameData.IsScenePlayClassic())
        { 
            //Loop until the queue is empty
            do
            {
                // Dequeue an explode from the queue
                GameObject obj = que.Dequeue();
                for (int i = 0; i < lisObjCanCheck.Count; i++)
                {
                    bool isCheckDisY = Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) <= epsilon &&
                        Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX * 2) <= epsilon;
                    bool isCheckDisX = Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX) <= epsilon &&
                        Mathf.Abs(Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) - disY) <= epsilon;
                    if (!isCheckDisY && !isCheckDisX)
                    {
                        continue;
                    }
                    // Names match because DinosaurAddBall strips "(Clone)" from spawned balls. The
                    // sprite test also accepts balls that look the same but carry another name.
                    if (lisObjCanCheck[i].name.Equals(objCheck.name) || lisObjCanCheck[i].GetComponent<SpriteRenderer>().sprite == objCheck.GetComponent<SpriteRenderer>().sprite)
                    {
                        // Two balls within 0.1 world units on both axes count as the same slot
                        // here, even if they are different objects.
                        if (!CheckContainsInLis(visited, lisObjCanCheck[i]))
                        {
                            que.Enqueue(lisObjCanCheck[i]);
                            visited.Add(lisObjCanCheck[i]);
                        }
                    }

                }

            } while (que.Count > 0);
        }
        else
        {
            // Only classic takes its tolerance from GameData. The adventure branch keeps the
            // parameter value, 20 unless a caller passes another.
            epsilon = GameData.epsilon;
            //Loop until the queue is empty
            do
            {
                // Dequeue an explode from the queue
                GameObject obj = que.Dequeue();
                for (int i = 0; i < lisObjCanCheck.Count; i++)
                {
                    bool isCheckDisY = Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) <= epsilon &&
                      Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX * 2) <= epsilon;
                    bool isCheckDisX = Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX) <= epsilon &&
                        Mathf.Abs(Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) - disY) <= epsilon;
                    if (!isCheckDisY && !isCheckDisX)
                    {
                        continue;
                    }
                    if (lisObjCanCheck[i].transform.position.y < GameData.posYToBallOnScreen && lisObjCanCheck[i].name.Equals(objCheck.name) && !visited.Contains(lisObjCanCheck[i]))
                    {
                        que.Enqueue(lisObjCanCheck[i]);
                        visited.Add(lisObjCanCheck[i]);
                    }

                }

            } while (que.Count > 0);
        }

        return visited;
    }
    //Kiem tra xem bong co nam trong lis chua truoc khi cho bong khac nam trong lis
    private bool CheckContainsInLis(List<GameObject> lisObj, GameObject objCheck)
    {
        // Uses strict less-than, so balls exactly 0.1 apart on an axis count as distinct.
        foreach (GameObject obj in lisObj)
        {
            if (Mathf.Abs(obj.transform.position.x - objCheck.transform.position.x) < 0.1f)
            {
                if (Mathf.Abs(obj.transform.position.y - objCheck.transform.position.y) < 0.1f)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region Off Eggs Don't Plug Into Object
    /// <summary>
    /// Anchor search: returns every ball connected to an anchor through neighbours of any type. In
    /// PlayAdventure every ball at or above posYToDisplayBallAdventure is an anchor. Elsewhere only
    /// the first ball found at or above posYToBallOnScreen is. With no anchor the result is empty,
    /// so the caller treats every displayed ball as unconnected.
    /// </summary>
    private List<GameObject> BFS(List<GameObject> lisObjCanCheck, int disX = 127, int disY = 248, float epsilon = 0.2f)
    {
        //Check level adventure where that has egg over point yBall on screen play

        List<GameObject> lisObjCheckStart = new List<GameObject>();
       
        if (SceneManager.GetActiveScene().name.Equals("PlayAdventure"))
        {
            foreach (GameObject obj in lisObjCanCheck)
            {
                if (obj.transform.position.y >= GameData.posYToDisplayBallAdventure)
                {
                    lisObjCheckStart.Add(obj);
                }
            }
        }
        else
        {
            foreach (GameObject obj in lisObjCanCheck)
            {
                if (obj.transform.position.y >= GameData.posYToBallOnScreen)
                {
                    lisObjCheckStart.Add(obj);
                    // The loop stops after the first qualifying ball, so outside adventure the
                    // whole search spreads from that one anchor.
                    break;
                }
            }
        }
        disX = GameData.disX;
        disY = GameData.disY;
        if (GameData.IsScenePlayClassic())
        {
            epsilon = GameData.epsilon;
        }
        else
        {
            epsilon = 20;
        }
        List<GameObject> visited = new List<GameObject>();
        visited.Clear();                
        // visited is shared by all anchors, so a ball reached from an earlier anchor is not queued
        // again from a later one.
        for (int j = 0; j < lisObjCheckStart.Count; j++)
        {
            // Them phan tu dau tien vao hang doi
            Queue<GameObject> que = new Queue<GameObject>();
            que.Clear();
            que.Enqueue(lisObjCheckStart[j]);
            //Loop until the queue is empty
            do
            {
                // Dequeue an explode from the queue
                GameObject obj = que.Dequeue();
                for (int i = 0; i < lisObjCanCheck.Count; i++)
                {
                    bool isCheckDisY = Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) <= epsilon &&
                        Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX * 2) <= epsilon;
                    bool isCheckDisX = Mathf.Abs(Mathf.Abs(obj.transform.localPosition.x - lisObjCanCheck[i].transform.localPosition.x) - disX) <= epsilon &&
                        Mathf.Abs(Mathf.Abs(obj.transform.localPosition.y - lisObjCanCheck[i].transform.localPosition.y) - disY) <= epsilon;
                    if (!isCheckDisY && !isCheckDisX)
                    {
                        continue;
                    }
                    if (!visited.Contains(lisObjCanCheck[i]))
                    {
                        que.Enqueue(lisObjCanCheck[i]);
                        //mark this node as visited
                        visited.Add(lisObjCanCheck[i]);
                    }

                }

            } while (que.Count > 0);
        }

        return visited;
    }
    #endregion
}
