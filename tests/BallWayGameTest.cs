/*
 * Plays three rounds of the ball-way game. A wrong shape must give the bad reply with no new ask,
 * gain the grayscale component and leave the ball near height 3.4; the right shape must give the
 * good reply and, once the drop sound plays, be the shape nearest the ball.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallWayGameTest
{
    [Fact]
    public void AWrongShapeTurnsGrayAndTheBallRollsIntoEachShapeAsked()
    {
        var play = new Play("BallWayGame");
        var game = Play.One<BallWayGame>();
        for (int round = 0; round < 3; round++)
        {
            var log = play.Since();
            // 12 is the length of "Asking for: ", so the substring starts right at the shape's
            // name.
            var asked = log.Substring(log.LastIndexOf("Asking for: ") + 12).Split('\n')[0].Trim();
            var right = game.shapes.Single(s => s.name == asked);
            var wrong = game.shapes.First(s => s != right);
            play.Click(wrong).Wait(1);
            log = play.Since();
            Assert.Contains("Bad!", log);
            Assert.Contains("sound: error", log);
            Assert.DoesNotContain("Asking for", log);
            Assert.NotNull(wrong.GetComponent<_2dxFX_GrayScale>());
            Assert.Equal(3.4f, game.ball.transform.position.y, 1);
            play.Click(right);
            Assert.Contains("Good!", log = play.Since());
            for (int frame = 0; frame < 200 && !log.Contains("sound: drop"); frame++) log += play.Wait(0.02f).Since();
            Assert.Same(right, game.shapes.OrderBy(s => Vector3.Distance(s.transform.position, game.ball.transform.position)).First());
            play.Wait(2);
        }
        play.Ended();
    }
}
