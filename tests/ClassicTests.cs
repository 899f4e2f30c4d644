/*
 * Exercises classic play through the Play driver. Each test starts a fresh seeded game with
 * NewGame, drives it with taps, waits and typed text given as script lines, and then checks engine
 * objects, GameData statics and the printed lines that Run captures. Colour matching goes by egg
 * name, so the helpers rig a pop by repainting every displayed egg and then renaming just the eggs
 * that should join. Where the clock would take too long to reach a state, a test sets GameData
 * fields directly before its next step.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Classic play through the example: special eggs, the bird, the descent, pause, the end screen.
/// </summary>
public class ClassicTests
{
    /// <summary>
    /// Fires once, and the egg that SetDisplayItem chose is the given type when the dinosaur loads it.
    /// </summary>
    static GameObject LoadSpecial(TypeBall type)
    {
        // The type is set only after this shot and before the one-second wait in which the
        // dinosaur loads. That ordering is what makes the loaded egg the requested type.
        Play.Shoot(new Vector3(0, 9, 0), 0.05f);
        GameData.typeBallCallNext = type;
        Play.Run("wait 1");
        return GameData.obj_EggToGun;
    }

    /// <summary>
    /// Fires the egg in the cannon at the lowest egg, the only one joined to one other of its colour.
    /// </summary>
    static string PopWithShot()
    {
        // The target is the lowest displayed egg nearest x 0, and above is its up-right neighbour,
        // or its up-left one if up-right is empty. The helper needs one of those two diagonals
        // filled.
        GameObject target = Play.Target(), shot = GameData.obj_EggToGun;
        GameObject above = Play.At(target, 1, 1) ?? Play.At(target, -1, 1);
        // Every egg is repainted first so that none shares the shot's name. The pop is then
        // exactly three eggs: the target, the one above and the shot itself.
        Play.Paint("White");
        target.name = above.name = shot.name;
        return Play.Shoot(target.transform.position, 1);
    }

    /// <summary>
    /// The tests expect SpiderAwake while a multiplier runs and SpiderSleep once it has ended.
    /// </summary>
    static string SpiderLook()
    {
        return Play.Find("Spider").GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void ABombBreaksTheEggsAroundItAndPushesTheGridUp()
    {
        Play.NewGame();
        // Four egg types and a lowest egg under the bomb line are the two conditions a bomb needs,
        // as RulesTests shows with SetDisplayItem.
        GameData.typeEggMax = 4;
        // The lowest egg has come under posYToDisplayBomb.
        GameData.ballYMin = -1;
        // This first shot only makes way for the next egg, which the asserts show to be the bomb
        // with its BGBomb background on.
        Play.Shoot(new Vector3(0, 9, 0), 1);
        Assert.Equal("Bomb", GameData.obj_EggToGun.name);
        Assert.True(Play.Shown("BGBomb"));
        var grid = Play.Find("Eggs").transform;
        float y = grid.position.y;
        int score = int.Parse(Play.Text("ScoreText"));

        string printed = Play.Shoot(Play.Target().transform.position, 1);

        Assert.Contains("sound _BreakBomb", printed);
        // Each broken egg scores 10. If numberEggBrokenWhenBomb were 6, for example, the score
        // would rise by 60.
        Assert.Equal(score + 10 * GameData.numberEggBrokenWhenBomb, int.Parse(Play.Text("ScoreText")));
        Assert.True(grid.position.y > y + 1);
    }

    [Fact]
    public void PoppingAnX2EggDoublesScoresForItsTimeWithItsItemAndTheSpider()
    {
        Play.NewGame();
        Assert.Equal(TypeBall.x2, LoadSpecial(TypeBall.x2).GetComponent<BallInterface>().GetTypeBall());

        PopWithShot();

        Assert.Equal(2, GameData.scoreX);
        // Three popped eggs at 10 each, doubled by the x2, give the 60 shown in the score popup.
        Assert.Contains(Engine.Objects, o => o.name == "Text" && o.GetComponent<TextMeshPro>().text == "x2 60");
        Assert.True(Play.Shown("X2Item"));
        Assert.Equal("SpiderAwake", SpiderLook());
        // The multiplier lasts timeDiplayX seconds, after which the score factor, the item and the
        // spider all go back.
        Play.Run("wait " + GameData.timeDiplayX);
        Assert.Equal(1, GameData.scoreX);
        Assert.False(Play.Shown("X2Item"));
        Assert.Equal("SpiderSleep", SpiderLook());

        // Items eaten while another runs: an earlier one's end leaves the newer effect and the
        // spider on.
        DisplayItemEatting.instan.OnItem(TypeBall.arrow);
        Play.Run("wait 30");
        DisplayItemEatting.instan.OnItem(TypeBall.x4);
        Play.Run("wait 1");
        DisplayItemEatting.instan.OnItem(TypeBall.x2);
        // Traced on the clock: the arrow starts at 0 s, x4 at 30 s and x2 at 31 s, and this wait
        // ends at 78.5 s. At that point the arrow and x4 are over but the x2 still holds the
        // factor at 2. It is gone one second later.
        Play.Run("wait 47.5");
        Assert.False(GameData.isArrowing);
        Assert.Equal(2, GameData.scoreX);
        Assert.False(Play.Shown("X4Item"));
        Assert.True(Play.Shown("X2Item"));
        Assert.Equal("SpiderAwake", SpiderLook());
        Play.Run("wait 1");
        Assert.Equal(1, GameData.scoreX);
        Assert.Equal("SpiderSleep", SpiderLook());
    }

    [Fact]
    public void PoppingAnArrowEggAimsWithTheLongArrowForItsTime()
    {
        Play.NewGame();
        LoadSpecial(TypeBall.arrow);

        PopWithShot();

        Assert.True(GameData.isArrowing);
        Assert.True(Play.Shown("ArrowItem"));
        // Pressing at (0, 9) and holding for 0.1 s aims the cannon. While arrowing, the long arrow
        // is drawn instead of the normal one.
        Play.Run("down 0 9", "wait 0.1");
        Assert.True(Play.Shown("ArrowLong"));
        Assert.False(Play.Shown("Arrow"));
        Play.Run("wait " + GameData.timeDisplayArrow);
        Assert.False(GameData.isArrowing);
    }

    [Fact]
    public void AShakeEggEatenSendsTheBirdAlongItsRoadAndAddsAColour()
    {
        Play.NewGame();
        GameObject target = Play.Target(), shot = GameData.obj_EggToGun;
        Pos t = target.GetComponent<Ball>().posThis;
        // Place takes grid units, so pixel positions are divided by disX and disY. The shake egg
        // goes one column right of and one row below the target.
        GameObject shake = Play.Place(GameData.lis_ObjBallShake[0], t.x / GameData.disX + 1, t.y / GameData.disY - 1);
        Play.Paint("White");
        // Renaming the shake egg and the target to the shot's name makes a three-egg pop that
        // takes in the shake egg and sets isEatBallShake.
        shake.name = target.name = shot.name;
        Play.Shoot(shake.transform.position, 1);
        Assert.True(GameData.isEatBallShake);

        // A second shot makes SetDisplayItem choose again. With the shake egg eaten, it sends the
        // bird rather than a special egg.
        Play.Shoot(new Vector3(0, 9, 0), 0);

        var bird = Play.Find("Bird").transform;
        Assert.True(GameData.isDisplayBirdAddNewBall);
        // The bird carries the fourth colour, the one that is added when it finishes its road.
        Assert.Equal(Scenes.colours[3], bird.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        var xs = new List<float>();
        // The bird's x is sampled every 0.1 s for at most 6 s while it is active. Positions at
        // -100 or below are left out of the samples.
        for (int i = 0; i < 60 && bird.gameObject.activeInHierarchy; i++)
        {
            Play.Run("wait 0.1");
            if (bird.position.x > -100) xs.Add(bird.position.x);
        }
        // A full run crosses from left of -5 to right of 5.
        Assert.True(xs.Min() < -5 && xs.Max() > 5);
        Assert.False(bird.gameObject.activeInHierarchy);
        Assert.Equal(4, GameData.typeEggMax);
        // Within 4 s the grid shows an egg of the new colour.
        Play.Run("wait 4");
        Assert.Contains(Play.Display, e => e.name == Scenes.colours[3]);
    }

    [Fact]
    public void AnEggFiredIntoTheBirdStopsItAndBothFall()
    {
        Play.NewGame();
        // Setting the flag directly makes the next special choice send the bird without popping a
        // shake egg.
        GameData.isEatBallShake = true;
        Play.Shoot(new Vector3(0, 9, 0), 1.5f);
        GameObject egg = GameData.obj_EggToGun, bird = Play.Find("Bird"), part = Play.Find("NBNB_Part0");
        Play.Run("down 0 9", "up 0 9");
        // The egg's flight reaches the part.
        egg.transform.position = part.transform.position;
        Play.Run("wait 0.1");
        float y = bird.transform.position.y;

        Play.Run("wait 0.5");

        Assert.True(bird.transform.position.y < y - 1);
        Assert.Null(part.transform.parent);
        // A struck egg falls with gravity speedFalling.
        Assert.Equal(GameData.speedFalling, egg.GetComponent<Rigidbody2D>().gravityScale);
        Play.Run("wait 1.5");
        Assert.False(bird.activeInHierarchy);
        Assert.False(GameData.isDisplayBirdAddNewBall);
        // Because the bird was stopped, no colour is added and the count of egg types stays at 3.
        Assert.Equal(3, GameData.typeEggMax);
    }

    [Fact]
    public void TheGridDescendsRevealingEggsAndSpeedsUpWhileItsLowestEggIsHigh()
    {
        Play.NewGame();
        var grid = Play.Find("Eggs").transform;
        float y = grid.position.y;
        int shown = Play.Display.Count;

        Play.Run("wait 3");

        // Three seconds move the grid down 180 × speedMoveBall, that is speedMoveBall a frame at
        // 60 frames a second.
        Assert.Equal(y - 180 * GameData.speedMoveBall, grid.position.y, 2);
        Assert.True(Play.Display.Count > shown);
        Assert.All(Play.Display, e => Assert.True(e.transform.position.y < GameData.posYToDisplayBall));
        // A step up, as a bomb makes, leaves the lowest egg above yCheckIncreaseSpeed at the next landing.
        CreatAndMoveBall.instan.MoveUpWhenBomb();
        Play.Shoot(new Vector3(0, 9, 0), 1);
        y = grid.position.y;
        Play.Run("wait 1");
        // Once the lowest egg is above yCheckIncreaseSpeed, one second covers four times that
        // distance: 60 × 4 × speedMoveBall.
        Assert.Equal(y - 60 * 4 * GameData.speedMoveBall, grid.position.y, 2);
    }

    [Fact]
    public void UnderTheEndLineTheRowFlickersAndTheGameEndsUnlessTheGridMovesBackUp()
    {
        Play.NewGame();
        // Left without shots for 10 s, the grid brings its lowest row under the end line and the
        // warning sound plays.
        Assert.Contains("sound _Warning", Play.Run("wait 10"));
        var lowest = Play.Display.OrderBy(e => e.transform.position.y).First().GetComponent<SpriteRenderer>();
        bool seen = lowest.enabled;
        Play.Run("wait 0.5");
        // Within half a second the lowest egg's renderer has toggled, which is the flicker.
        Assert.NotEqual(seen, lowest.enabled);

        // Moved up while the row is off, with the lowest egg just above the line: the row is shown
        // at once and stays shown.
        while (lowest.enabled) Engine.Frame();
        // The small nudge together with MoveUpWhenBomb lifts the lowest egg just above the line.
        Play.Find("Eggs").transform.position += new Vector3(0, 0.1f, 0);
        CreatAndMoveBall.instan.MoveUpWhenBomb();
        for (int i = 0; i < 5; i++, Play.Run("wait 0.25")) Assert.True(lowest.enabled);
        // Checked five times at quarter-second steps and then over timeDelayEndgame, the game does
        // not end.
        Assert.DoesNotContain("END GAME", Play.Run("wait " + GameData.timeDelayEndgame));

        // Left for another 13 s, the grid comes back under the line and the game ends.
        string printed = Play.Run("wait 13");
        Assert.Contains("END GAME", printed);
        Assert.Contains("sound _EndGame", printed);
        Assert.True(GameData.isEndGame);
        Assert.True(Play.Shown("EndGame"));
        // No flicker outlives its countdown: once the game has ended the row keeps its look.
        bool look = lowest.enabled;
        for (int i = 0; i < 5; i++, Play.Run("wait 0.25")) Assert.Equal(look, lowest.enabled);

        // The scene loaded again with its eggs of the ended scene still listed on display: the
        // countdown passes them by.
        Engine.LoadScene("PlayClassic");
        // After the reload, an end still comes within 15 s.
        Assert.Contains("END GAME", Play.Run("wait 15"));
    }

    [Fact]
    public void PauseFreezesTheGameUntilTappedAgainAndItsButtonGoesHome()
    {
        Play.NewGame();
        var grid = Play.Find("Eggs").transform;
        var look = Play.Find("Pause").GetComponent<SpriteRenderer>();

        // A tap at (3.8, 10.3) pauses the game, which prints an interstitial ad request and sets
        // timeScale to 0.
        Assert.Contains("ad interstitial", Play.Run("down 3.8 10.3", "up 3.8 10.3"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("PausePanel"));
        Assert.Equal("PausePaused", look.sprite.name);
        float y = grid.position.y;
        Play.Run("wait 1");
        // With timeScale at 0, the grid does not move during the wait.
        Assert.Equal(y, grid.position.y);

        // Tapping the same spot again resumes play, and descent carries on.
        Play.Run("down 3.8 10.3", "up 3.8 10.3", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("PausePanel"));
        Assert.Equal("PauseNormal", look.sprite.name);
        Assert.True(grid.position.y < y);

        Play.Run("down 3.8 10.3", "up 3.8 10.3");
        // While paused, a tap at (0, 3) loads the Home scene.
        Assert.Contains("scene Home", Play.Run("down 0 3", "up 0 3"));
    }

    [Fact]
    public void TheFirstGameEndsWithTheNamePanelAndSendsTheScoreUnderEachName()
    {
        Play.NewGame();
        // NewGame clears the player prefs, so this is a first game, and it ends by itself within
        // 15 s.
        Assert.Contains("END GAME", Play.Run("wait 15"));
        string user = GameData.GetNameClient();
        // With no name stored, the game makes one that starts with User_ followed by digits.
        Assert.Matches("^User_[0-9]+$", user);
        Assert.True(Play.Shown("InputName"));
        Assert.Equal("1000", Play.Text("HighestScore"));
        Assert.Equal("0", Play.Text("ScorePlayer"));
        // The score has already been sent once under the generated name.
        Assert.Single(Play.ScoresFor(user, 1));

        // Counts are taken first so that the later waits look for exactly one more line under each
        // name.
        int sent = Play.ScoresFor("Ann", 0).Count, sentEmpty = Play.ScoresFor(string.Empty, 0).Count;
        // Typing a name stores and shows it, closes the panel and sends the score of 0 under that
        // name.
        Play.Run("type Ann", "wait 0.1");
        Assert.Equal("Ann", GameData.GetNameClient());
        Assert.Equal("Ann", Play.Text("Name"));
        Assert.False(Play.Shown("InputName"));
        Assert.StartsWith("score uName=Ann uScore=0 ", Play.ScoresFor("Ann", sent + 1).Last());

        // A tap at (0, 6) opens the name panel again.
        Play.Run("down 0 6", "up 0 6", "wait 0.1");
        Assert.True(Play.Shown("InputName"));
        // Typing nothing keeps the stored name, but a score line is still sent with an empty name.
        Play.Run("type");
        Assert.Equal("Ann", GameData.GetNameClient());
        Assert.Equal(sentEmpty + 1, Play.ScoresFor(string.Empty, sentEmpty + 1).Count);

        // A tap at (3, 9.5) closes the reopened panel without typing.
        Play.Run("down 0 6", "up 0 6", "wait 0.1", "down 3 9.5", "up 3 9.5");
        Assert.False(Play.Shown("InputName"));
    }

    [Fact]
    public void ALaterGameSendsTheScoreAtOnceAndItsButtonsLoadTheirScenes()
    {
        Play.NewGame();
        // These prefs are set after NewGame, because NewGame clears them. The stored name marks
        // this as a later game.
        PlayerPrefs.SetInt("LanDauChoiGame", 1);
        PlayerPrefs.SetString("NameClient", "Bea");

        string printed = Play.Run("wait 15");

        Assert.Contains("ad interstitial", printed);
        Assert.False(Play.Shown("InputName"));
        // No name panel appears, and the score goes out at once under the stored name.
        Assert.Single(Play.ScoresFor("Bea", 1));
        // On the end screen, a tap at (1.5, 1) loads LoadGame and one at (-1.5, 1) loads Home.
        Assert.Contains("scene LoadGame", Play.Run("down 1.5 1", "up 1.5 1"));
        Play.Run("scene PlayClassic", "wait 15");
        Assert.Contains("scene Home", Play.Run("down -1.5 1", "up -1.5 1"));
    }

    [Fact]
    public void TheCameraShakesBackIntoPlaceTimedObjectsSwitchOffAndItemsTurnOnlyInPlay()
    {
        Play.NewGame();
        var cam = Play.Find("Main Camera").transform;
        var seen = new HashSet<float>();
        for (int i = 0; i < 8; i++)
        {
            // Each wait is about one frame. The camera's x takes more than one value while it
            // shakes.
            Play.Run("wait 0.0167");
            seen.Add(cam.position.x);
        }
        Assert.True(seen.Count > 1);
        Play.Run("wait 0.5");
        // Within half a second more, the camera is back at (0, 3, 0).
        Assert.Equal(new Vector3(0, 3, 0), cam.position);

        // A copy of ScoreAdd is still active at 0.9 s and switched off by 1.1 s.
        var popup = Object.Instantiate(Play.Find("ScoreAdd"));
        Play.Run("wait 0.9");
        Assert.True(popup.activeInHierarchy);
        Play.Run("wait 0.2");
        Assert.False(popup.activeInHierarchy);

        // The x2 item's icon turns and moves during play. After the pause tap its angle holds
        // still.
        DisplayItemEatting.instan.OnItem(TypeBall.x2);
        var icon = Play.Find("X2Item").transform.GetChild(0);
        Play.Run("wait 0.1");
        float angle = icon.eulerAngles.z;
        Vector3 at = icon.position;
        Play.Run("wait 0.2");
        Assert.NotEqual(angle, icon.eulerAngles.z);
        Assert.NotEqual(at, icon.position);
        Play.Run("down 3.8 10.3", "up 3.8 10.3");
        angle = icon.eulerAngles.z;
        Play.Run("wait 0.2");
        Assert.Equal(angle, icon.eulerAngles.z);
    }
}
