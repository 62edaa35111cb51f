/*
 * Three rounds with four shell clones each. Clicking a shell whose current child index is not 0
 * must give a bad answer and a grayscale effect while all four shells remain. The shell at index 0
 * then gives a good answer.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class ShellsGameTest
{
    [Fact]
    public void WrongShellTurnsGrayAndTheGoodShellEachRoundEndsTheGame()
    {
        var play = new Play("ShellsGame").Do("wait", "wait soon");    // no number: the commands are shown
        // Each of the two commands without a number prints a "commands:" list, so the split yields
        // three parts.
        Assert.Equal(2, play.Since().Split("commands:").Length - 1);
        for (int round = 0; round < 3; round++)
        {
            var shells = Play.All<ObjectSequence>().Where(s => s.name == "shell(Clone)").ToArray();
            Assert.Equal(4, shells.Length);
            // Index 0 marks the good shell, so any other index is a wrong one.
            var wrong = shells.First(s => s.CurrentChildIndex != 0);
            play.Since();
            play.Click(wrong.CurrentChild).Wait(1);
            Assert.Contains("Bad!", play.Since());
            Assert.NotNull(wrong.CurrentChild.GetComponent<_2dxFX_GrayScale>());
            Assert.Equal(4, Play.All<ObjectSequence>().Count(s => s.name == "shell(Clone)"));
            play.Click(shells.Single(s => s.CurrentChildIndex == 0).CurrentChild).Wait(4);
            Assert.Contains("Good!", play.Since());
        }
        play.Ended();
    }
}
