using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The PlayAdventure scene as the example builds it: its maps, play, win and game over.
/// </summary>
public class AdventureTests
{
    static GameObject Prefab(string colour)
    {
        return GameData.lis_BallToCall.First(p => p.name == colour);
    }

    [Fact]
    public void AMapStartsOnDisplayMovesDownAndTheCannonTakesOnlyColoursOnTheMap()
    {
        Play.NewGame("PlayAdventure", 2);
        var grid = Play.Find("Eggs").transform;
        float y = grid.position.y, anchor = GameData.posYToDisplayBallAdventure;
        Assert.Equal(51, Play.Display.Count);

        Play.Run("wait 1");

        Assert.Equal(y - 60 * GameData.speedMoveBall, grid.position.y, 2);
        Assert.Equal(y - grid.position.y, anchor - GameData.posYToDisplayBallAdventure, 3);
        Play.ClearGrid();
        Play.Place(Prefab("Green"), 8, 8);
        for (int i = 0; i < 3; i++)
        {
            // Shots off to the side land nowhere.
            Play.Shoot(new Vector3(4.5f, -3, 0), 1);
            Assert.Equal("Green", GameData.obj_EggToGun.name);
        }
    }

    [Fact]
    public void APopTakesEggsOfTheSameNameOrSpriteNearTheirCellsAndWhatHangsFromThemFalls()
    {
        Play.NewGame("PlayAdventure", 2);
        GameObject shot = GameData.obj_EggToGun;
        GameObject own = Prefab(shot.name), other = GameData.lis_BallToCall.First(p => p.name != shot.name);
        Play.ClearGrid();
        // The top row anchors the grid; the lowest row is a target of the shot's colour between an
        // egg of its sprite, placed by hand a little off its cell, and an egg that hangs only from it.
        GameObject anchor = Play.Place(other, 7, 8), target = Play.Place(own, 8, 7), hanging = Play.Place(other, 10, 7);
        GameObject offCell = Play.Place(own, 6, 7);
        offCell.name = "HandPlaced";
        offCell.transform.localPosition += new Vector3(15, -10, 0);

        Play.Shoot(target.transform.position, 1);

        Assert.Equal("30", Play.Text("ScoreText"));
        Assert.Equal(new[] { anchor }, Play.Display);
        Assert.Equal(RigidbodyConstraints2D.None, hanging.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal(RigidbodyConstraints2D.None, offCell.GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void ClearingAMapShowsTheScoreAndStoresItsBestStarsUnlockingTheNextMapOnce()
    {
        Play.NewGame("PlayAdventure", 1);

        string printed = Play.Shoot(new Vector3(0, 9, 0), 1.5f) + Play.Run("show");

        Assert.Empty(Play.Display);
        Assert.True(GameData.isEndGame);
        Assert.True(Play.Shown("EndGameAdventure"));
        Assert.Equal(Play.Text("ScoreText"), Play.Text("ScoreEnd"));
        Assert.Contains("pref StarMap1=3", printed);
        Assert.Contains("pref UnlockMap=2", printed);
        Assert.Contains("sound _StarEndGameAdventure", printed);

        // Again, after 30 s of play and with map 3 already unlocked: two stars, stored only over a
        // lower best, and no unlock.
        GameData.SetMapUnlock(3);
        foreach (int best in new[] { 3, 1 })
        {
            GameData.SetStarMap(1, best);
            Play.Run("scene PlayAdventure 1");
            GameData.timeStartGame = Time.time - 30;
            Play.Shoot(new Vector3(0, 9, 0), 1.5f);
            Assert.Equal(System.Math.Max(best, 2), GameData.GetStarInMap(1));
        }
        Assert.Equal(3, GameData.GetMapUnlock());
    }

    [Fact]
    public void TheLowestEggUnderTheEndLineLosesTheMapWithTheNextLevelButtonOff()
    {
        Play.NewGame("PlayAdventure", 2);

        Play.Run("wait 10");

        Assert.True(GameData.isEndGame);
        Assert.True(Play.Shown("EndGameAdventure"));
        var next = Play.Find("NextLevel");
        Assert.False(next.GetComponent<BoxCollider>().enabled);
        Assert.Equal("NextLevelOff", next.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, GameData.GetStarInMap(2));
        Assert.True(GameData.ballYMin < Scenes.yCheckEndGame);
    }
}
