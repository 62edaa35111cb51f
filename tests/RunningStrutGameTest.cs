/*
 * Runs the game twice. A click before the low obstacle is read makes the strut duck and hit it,
 * leaving a sad face, a puff and no stone. In the second run, each click waits until the
 * obstacle's sequence shows an obstacle-tagged child, which gives a jump over the low one and a
 * duck under the high one without a hit.
 */
using UnityEngine;
using Xunit;

public class RunningStrutGameTest
{
    static Play ClickWhenSeen(Play play, string obstacle)
    {
        var seq = Host.Find("grasses/" + obstacle).GetComponent<EduUtils.Visual.ObjectSequence>();
        while (seq.CurrentChild.tag != "obstacle") play.Wait(0.1f);   // the detector has read its type
        return play.Do("press", "release");
    }

    [Fact]
    public void AClickTooEarlyHitsTheObstacleAndAClickAfterTheDetectorClearsItTillTheRunEnds()
    {
        var play = new Play("RunningStrutGame");
        play.Wait(1).Do("press", "release").Wait(5);   // ducks before the low one is read: it hits
        var log = play.Since();
        Assert.Contains("sound: duck", log);
        Assert.Contains("sound: hit", log);
        Assert.NotNull(Host.Find("sad"));
        Assert.NotNull(Host.Find("puff(Clone)"));
        Assert.Null(Host.Find("grasses/low/stone"));

        // A new Play loads the game again and swaps in a fresh writer, so the second run's log
        // starts empty.
        play = new Play("RunningStrutGame");
        ClickWhenSeen(play, "low").Wait(1);
        Assert.Contains("sound: jump", play.Since());
        ClickWhenSeen(play, "high").Wait(4);
        log = play.Since();
        Assert.Contains("sound: duck", log);
        Assert.DoesNotContain("sound: hit", log);
        Assert.Null(Host.Find("sad"));
        play.Ended();
    }
}
