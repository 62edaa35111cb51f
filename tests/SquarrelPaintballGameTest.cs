using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SquarrelPaintballGameTest
{
    // Waits until the squirrel looks out from its peeking place (its spot's first child).
    static GameObject Peeking(Play play)
    {
        var squarrel = Host.Find("squarrel").transform;
        while (squarrel.GetComponent<ObjectSequence>().CurrentChildIndex != 0
            || Vector3.Distance(squarrel.position, squarrel.parent.GetChild(0).position) > 0.01f) play.Wait(0.1f);
        play.Wait(0.04f);                              // its move ends: it can be shot
        return squarrel.gameObject;
    }

    [Fact]
    public void AMissMakesItLaughAndAHitForEachColourEndsTheGame()
    {
        var play = new Play("SquarrelPaintballGame");
        var squarrel = Peeking(play);
        // A shot at 0, 4 while it peeks is a miss.
        play.Do("point 0 4", "press", "release");
        Assert.Contains("Bad!", play.Since());
        // The laugh is child 1 or 2.
        Assert.InRange(squarrel.GetComponent<ObjectSequence>().CurrentChildIndex, 1u, 2u);
        // Six children before any paint.
        Assert.Equal(6, squarrel.transform.childCount);
        Peeking(play);
        play.Click(Host.Find("hill"));                 // a hiding place is a miss too
        Assert.Contains("Bad!", play.Since());
        for (int hit = 1; hit <= 3; hit++)
        {
            play.Click(Peeking(play)).Wait(0.1f);
            Assert.Contains("Good!", play.Since());
            Assert.Equal(6 + hit, squarrel.transform.childCount);     // the paint spot it carries
            // The newest spot is last: the first hit adds index 6.
            var spot = squarrel.transform.GetChild(5 + hit).gameObject;
            Assert.Equal("paint(Clone)", spot.name);
            Assert.True(spot.activeInHierarchy);                       // the hurt face does not hide it
        }
        // allPainted plays within 1.5 s of the last hit.
        play.Wait(1.5f);
        Assert.Contains("sound: allPainted", play.Log);
        play.Ended();
    }
}
