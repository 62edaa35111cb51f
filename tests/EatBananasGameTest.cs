/*
 * Plays ten rounds of the banana game, reading the asked banana from the last output line that
 * names one. In the first round only, a different banana is clicked first, which must give the bad
 * reply, set the dino to its second child and leave the right banana shown; clicking the right
 * banana must hide it.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class EatBananasGameTest
{
    [Fact]
    public void WrongBananaMakesTheDinoSadAndEatingEachAskedBananaEndsTheGame()
    {
        var play = new Play("EatBananasGame").Wait(2);
        var game = Play.One<EatBananasGame>();
        for (int round = 0; round < 10; round++)
        {
            var asked = play.Log.Split('\n').Last(l => l.StartsWith("big_") || l.StartsWith("small_")).Trim();
            var right = game.bananaSequences.Single(b => b.gameObject.activeInHierarchy && b.CurrentChild.name == asked);
            if (round == 0)
            {
                play.Since();
                play.Click(game.bananaSequences.First(b => b != right).gameObject).Wait(0.5f);
                Assert.Contains("Bad!", play.Since());
                Assert.Equal(1u, game.dinoSequence.CurrentChildIndex);
                play.Wait(2);
                Assert.True(right.gameObject.activeInHierarchy);
            }
            play.Click(right.gameObject).Wait(12);
            Assert.False(right.gameObject.activeSelf);
        }
        play.Ended();
    }
}
