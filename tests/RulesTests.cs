using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that classic play rests on, on small grids laid out by hand.
/// </summary>
public class RulesTests
{
    static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
    }

    static GameObject Egg(int colour)
    {
        return GameData.lis_BallToCall[colour];
    }

    [Fact]
    public void APopTakesTheJoinedEggsOfItsColourOnScreenOnlyAndDropsWhatHangsFree()
    {
        Play.NewGame();
        Play.ClearGrid();
        // A zigzag of one colour from row 0 up past the screen's top (row 6 lies above y 11), and
        // an egg of another colour hanging from its two lowest eggs.
        var chain = new List<GameObject>();
        for (int row = 0; row <= 7; row++) chain.Add(Play.Place(Egg(0), 8 + row % 2, row));
        GameObject other = Play.Place(Egg(1), 10, 0);

        OffBallAddScore.instan.SetObjAddScore(chain[0]);

        Assert.Equal("60", Play.Text("ScoreText"));
        Assert.Equal(new[] { chain[6], chain[7] }, Play.Display);
        Assert.All(chain.Take(6).Append(other), e => Assert.Equal(RigidbodyConstraints2D.None, e.GetComponent<Rigidbody2D>().constraints));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, chain[6].GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void AStoppingEggTakesTheNearestFreeCellAroundTheEggItHitInsideTheGrid()
    {
        Play.NewGame();
        Play.ClearGrid();
        GameObject hit = Play.Place(Egg(0), 0, 2);
        Play.Place(Egg(0), 2, 2);
        var ball = hit.GetComponent<Ball>();

        var around = (List<Pos>)Call(ball, "GetListPosAround", hit);

        // Left of the first column is outside the grid, and the cell to the right is taken.
        Assert.Equal(new[] { new Pos(127, 248), new Pos(127, 744) }, around);
        Assert.Equal(new Pos(127, 744), Call(ball, "GetPosToStop", around, new Vector2(100, 600)));
        Assert.Equal(new Pos(-1000, -1000), Call(ball, "GetPosToStop", new List<Pos>(), new Vector2(100, 600)));

        // Outside classic, no cell lies above the top row, 1984.
        Play.NewGame("PlayAdventure");
        Play.ClearGrid();
        GameObject top = Play.Place(Egg(0), 8, 8);
        Assert.All((List<Pos>)Call(top.GetComponent<Ball>(), "GetListPosAround", top), p => Assert.True(p.y <= 1984));
    }

    [Fact]
    public void PauseComesFromAimingAnEmptyCannonFiresNothingAndInputStopsAtTheEnd()
    {
        Play.NewGame();
        Play.Run("down 0 9", "wait 0.1", "up 3.8 10.3");
        Assert.Equal(0, Time.timeScale);
        Play.Run("down 3.8 10.3", "up 3.8 10.3");
        Assert.Equal(1, Time.timeScale);

        string printed = Play.Shoot(new Vector3(0, 9, 0), 0) + Play.Run("down 0 9", "up 0 9");
        Assert.Single(printed.Split('\n'), l => l == "sound _GunBall");

        Play.Run("wait 0.5");
        GameData.isEndGame = true;
        printed = Play.Shoot(new Vector3(0, 9, 0), 0) + Play.Run("down 3.8 10.3", "up 3.8 10.3");
        Assert.DoesNotContain("_GunBall", printed);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameData.obj_EggToGun);
    }

    [Fact]
    public void TheNextSpecialEggFollowsItsTimersAndTheGamesState()
    {
        Play.NewGame();
        var item = ControllStateBallItem.instan;
        void Timers(float bomb, float x, float arrow)
        {
            foreach (var (name, value) in new[] { ("timeNextBomb", bomb), ("timeNextBallX", x), ("timeNextBallArrow", arrow) })
            {
                typeof(ControllStateBallItem).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(item, value);
            }
        }
        // A bomb needs the lowest egg under the bomb line and four egg types, then waits its step.
        GameData.ballYMin = -1;
        Timers(0, 1000, 1000);
        item.SetDisplayItem();
        Assert.Equal(TypeBall.normal, GameData.typeBallCallNext);
        GameData.typeEggMax = 4;
        item.SetDisplayItem();
        Assert.Equal(TypeBall.bomb, GameData.typeBallCallNext);
        item.SetDisplayItem();
        Assert.Equal(TypeBall.normal, GameData.typeBallCallNext);

        // A multiplier comes only while none is active, an arrow only while not arrowing; either
        // replaces a bomb.
        GameData.scoreX = 2;
        GameData.isArrowing = true;
        Timers(0, 0, 0);
        item.SetDisplayItem();
        Assert.Equal(TypeBall.bomb, GameData.typeBallCallNext);
        GameData.scoreX = 1;
        GameData.isArrowing = false;
        Timers(0, 0, 0);
        item.SetDisplayItem();
        Assert.Contains(GameData.typeBallCallNext, new[] { TypeBall.x2, TypeBall.x4, TypeBall.arrow });

        // An eaten shake egg sends the bird instead of a bomb.
        GameData.isEatBallShake = true;
        GameData.scoreX = 2;
        GameData.isArrowing = true;
        Timers(0, 0, 0);
        item.SetDisplayItem();
        Assert.Equal(TypeBall.normal, GameData.typeBallCallNext);
        Assert.True(GameData.isDisplayBirdAddNewBall);
        Assert.False(GameData.isEatBallShake);
    }

    [Fact]
    public void ABirdRoadRunsFromItsFirstPointToItsLastWithAnAngleAtEachStep()
    {
        Play.NewGame();
        var road = Play.Find("Road").transform;

        List<Vector3> points = RoundController.instan.GetPointOnRoad(0);

        Assert.Equal(road.GetChild(0).position, points[0]);
        Assert.Equal(road.GetChild(road.childCount - 1).position, points[points.Count - 1]);
        Assert.True(points.Count > 100);
        Assert.Equal(points.Count, RoundController.instan.GetRotateZ(0).Count);
        Assert.Empty(RoundController.instan.GetPointOnRoad(1));
    }
}
