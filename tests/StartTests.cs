/*
 * Checks how a classic game starts: the printed startup lines, where a fired egg lands, a
 * three-egg pop, and the cannon being reloaded after a shot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The PlayClassic scene as the example builds it: start, a shot, a pop, the next egg.
/// </summary>
public class StartTests
{
    [Fact]
    public void TheGameStartsWithEggsOnDisplayAndAnEggInTheCannon()
    {
        // The show command prints egg lines and the cannon's current colour.
        string printed = Play.NewGame() + Play.Run("wait 1", "show");

        Assert.Contains("ad banner Top", printed);
        Assert.Contains("sound _SoundTrackGamePlay", printed);
        Assert.Contains("egg ", printed);
        Assert.Matches("cannon: (Red|Green|Blue)", printed);
    }

    [Fact]
    public void AFiredEggLandsOnAFreeCellBesideTheEggItHitAndGoesOnDisplay()
    {
        Play.NewGame();
        GameObject target = Play.Target(), shot = GameData.obj_EggToGun;
        Pos hit = target.GetComponent<Ball>().posThis;
        // A colour that no egg on the grid has, so nothing pops.
        shot.name = "White";
        // The occupied cells are copied before the shot, so the landing cell can be checked
        // against them.
        var taken = GameData.GetLisPosDisplay().ToList();

        Play.Shoot(target.transform.position);

        Pos landed = shot.GetComponent<Ball>().posThis;
        Assert.Contains(shot, Play.Display);
        Assert.DoesNotContain(landed, taken);
        int dx = System.Math.Abs(landed.x - hit.x), dy = System.Math.Abs(landed.y - hit.y);
        // A free neighbour is either two disX away on the same row or one disX and one disY away
        // on a diagonal.
        Assert.True(dx == 2 * GameData.disX && dy == 0 || dx == GameData.disX && dy == GameData.disY, dx + " " + dy);
        Assert.Equal(GameData.obj_ParentEgg.transform, shot.transform.parent);
    }

    [Fact]
    public void ThreeEggsOfOneColourJoinedPopFallAndScoreTenEach()
    {
        Play.NewGame();
        GameObject target = Play.Target(), shot = GameData.obj_EggToGun;
        Pos t = target.GetComponent<Ball>().posThis;
        foreach (var egg in Play.Display) egg.name = "White";
        // This finds the egg up and to the right of the target, which forms a joined pair with it.
        GameObject above = Play.Display.First(e => e.GetComponent<Ball>().posThis.Equals(new Pos(t.x + GameData.disX, t.y + GameData.disY)));
        target.name = above.name = shot.name;

        Play.Shoot(target.transform.position, 1);

        // Three eggs of one name pop at 10 each, which gives 30.
        Assert.Equal("30", Play.Text("ScoreText"));
        foreach (var egg in new[] { target, above, shot })
        {
            Assert.DoesNotContain(egg, Play.Display);
            Assert.Equal(RigidbodyConstraints2D.None, egg.GetComponent<Rigidbody2D>().constraints);
        }
        Play.Run("wait 2");
        Assert.False(target.activeInHierarchy);
    }

    [Fact]
    public void AfterAShotTheDinosaurLoadsTheNextEgg()
    {
        Play.NewGame();
        GameObject first = GameData.obj_EggToGun;

        string printed = Play.Shoot(new Vector3(0, 9, 0), 0.1f);
        Assert.Contains("sound _GunBall", printed);
        // The cannon stays empty until the dinosaur loads the next egg, which happens within half
        // a second.
        Assert.Null(GameData.obj_EggToGun);

        Play.Run("wait 0.5");
        GameObject next = GameData.obj_EggToGun;
        Assert.NotNull(next);
        Assert.NotSame(first, next);
        Assert.Equal("PosCannon", next.transform.parent.gameObject.name);
    }
}
