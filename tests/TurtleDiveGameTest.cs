using UnityEngine;
using Xunit;

public class TurtleDiveGameTest
{
    [Fact]
    public void HidingSpinsSwimmingBlinksAndDownAndBackUpEndsTheGame()
    {
        var play = new Play("TurtleDiveGame");
        var sea = Host.Find("sea").transform;
        var turtle = Host.Find("turtle").transform;
        play.Wait(4);                                  // the first enemy meets the turtle in its shell
        Assert.Contains("sound: spin", play.Since());
        // Hidden in its shell, the turtle does not dive: the sea stays at 0.
        Assert.Equal(0f, sea.position.y, 2);
        play.Do("press").Wait(5);                      // diving: the second one meets it swimming
        var log = play.Since();
        Assert.Contains("sound: dive", log);
        Assert.Contains("sound: blink", log);
        // Releasing hides the turtle again.
        play.Do("release").Wait(0.5f);
        Assert.Contains("sound: hide", play.Since());
        float y = sea.position.y;
        play.Wait(1);
        Assert.Equal(y, sea.position.y);              // letting go stops the dive
        // The dive stopped partway, between 10 and 20.
        Assert.True(y > 10 && y < 20);
        play.Do("press").Wait(7.5f);                    // the bottom: dark screen, then the way up
        // At the bottom the sea stands at 26.8 and the turtle at -1. The game has not ended yet.
        Assert.Equal(26.8f, sea.position.y, 2);
        Assert.Equal(-1f, turtle.position.y, 2);
        Assert.DoesNotContain("die(1)", play.Log);
        // 13 s for the way up and the good ending.
        play.Wait(13);
        Assert.Contains("END GAME GOOD!", play.Since());
        play.Ended();
    }
}
