using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MagnetCollectGameTest
{
    // Drops the magnet when it will come down on x (the arm's foot goes to the magnet's x, so it lands twice as far out).
    static void DropOver(Play play, float x)
    {
        var magnet = Host.Find("arm/magnet").transform;
        while (Mathf.Abs(2 * magnet.position.x - x) > 0.25f) play.Wait(0.02f);
        // 3.5 s covers the drop and the arm's way back.
        play.Do("press", "release").Wait(3.5f);
    }

    [Fact]
    public void AMissedDropComesBackEmptyAndEveryBottleLiftedEndsTheGame()
    {
        var play = new Play("MagnetCollectGame");
        play.Wait(0.5f);
        DropOver(play, 1.5f);                          // between two bottles
        var log = play.Since();
        Assert.Contains("sound: down", log);
        Assert.DoesNotContain("sound: catch", log);
        // The miss took none of the three bottles.
        Assert.Equal(3, Play.All<ObjectSequence>().Length);
        foreach (var bottle in Play.All<ObjectSequence>().ToArray())
        {
            DropOver(play, bottle.transform.position.x);
            Assert.Contains("sound: catch", play.Since());
            // A lifted bottle is destroyed, so it compares false.
            Assert.False(bottle);
        }
        play.Wait(2);
        Assert.Contains("sound: allCollected", play.Log);
        play.Ended();
    }
}
