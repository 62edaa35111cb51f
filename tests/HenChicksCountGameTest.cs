/*
 * Runs five rounds. Each waits 8 s, counts the Chicken objects and clicks button count − 1. In the
 * first round, a wrong button comes first and must make the hen show child 3 without changing the
 * number of chicks.
 */
using Xunit;

public class HenChicksCountGameTest
{
    [Fact]
    public void AWrongCountMakesTheHenSadAndEveryCountRightEndsTheGame()
    {
        var play = new Play("HenChicksCountGame");
        var game = Play.One<HenChicksCountGame>();
        for (int round = 0; round < 5; round++)
        {
            play.Wait(8);
            int chicks = Play.All<Chicken>().Length;
            if (round == 0)
            {
                play.Since();
                // chicks % 5 is never chicks − 1. With 3 chicks it picks button 3 instead of 2,
                // and with 5 it wraps to 0 instead of 4.
                play.Click(game.numberButtons[chicks % 5]).Wait(0.5f);
                Assert.Contains("Bad!\nsound: bad", play.Since());
                Assert.Equal(3u, game.hen.CurrentChildIndex);
                play.Wait(1);
                Assert.Equal(chicks, Play.All<Chicken>().Length);
            }
            play.Click(game.numberButtons[chicks - 1]).Wait(1);
            Assert.Contains("Good!", play.Since());
        }
        play.Wait(3).Ended();
    }
}
