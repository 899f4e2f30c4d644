/*
 * Ends a classic game after one shot, types a name, and checks that the name and the nonzero shown
 * score reach the score listener.
 */
using UnityEngine;
using Xunit;

public class ScoreServerTests
{
    [Fact]
    public void AClassicGameThatEndsSendsTheNameAndScoreThroughTheProxySetting()
    {
        Play.NewGame();
        Play.Shoot(new Vector3(0, 9, 0), 1);

        Play.Run("wait 15", "type Cy");

        string score = Play.Text("ScorePlayer");
        Assert.NotEqual("0", score);
        Assert.StartsWith("score uName=Cy uScore=" + score + " ", Assert.Single(Play.ScoresFor("Cy", 1)));
    }
}
