/*
 * Plays four calves: for each, clicking a cow whose child index differs from the calf's must give
 * the exact bad output and keep the same calf, and clicking the matching cow must start with the
 * good output; then the game ends.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class CalvesSortGameTest
{
    [Fact]
    public void WrongCowIsBadAndEachCalfsMotherEndsTheGame()
    {
        var play = new Play("CalvesSortGame");
        var cows = Play.All<ObjectSequence>().Where(s => s.name.StartsWith("cow")).ToArray();
        for (int calf = 0; calf < 4; calf++)
        {
            var asked = Play.All<ObjectSequence>().Single(s => s.name == "calf(Clone)");
            var wrong = cows.First(c => c.CurrentChildIndex != asked.CurrentChildIndex);
            play.Since();
            play.Click(wrong.CurrentChild).Wait(0.5f);
            Assert.Equal("BAD!\nsound: bad\n", play.Since());
            Assert.Same(asked, Play.All<ObjectSequence>().Single(s => s.name == "calf(Clone)"));
            play.Click(cows.Single(c => c.CurrentChildIndex == asked.CurrentChildIndex).CurrentChild).Wait(3.5f);
            Assert.StartsWith("GOOD!\nsound: good\n", play.Since());
        }
        play.Ended();
    }
}
