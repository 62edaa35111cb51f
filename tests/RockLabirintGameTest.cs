/*
 * Moves the rock through the maze. From the start crossing, the right arrow leads to a dead end
 * where only the way back shows. The reload button brings a new rock to the same crossing. Down
 * and then right reach the exit, which prints "Level done!".
 */
using System.Linq;
using Xunit;

public class RockLabirintGameTest
{
    /// <summary>
    /// The constants index the rock's _arrows array.
    /// </summary>
    const int Up = 0, Right = 1, Down = 2, Left = 3;

    static RockController Rock => Play.One<RockController>();

    /// <summary>
    /// Lists the active arrows' indices in ascending order, so the expected arrays follow the order
    /// Up, Right, Down, Left.
    /// </summary>
    static int[] Arrows => Enumerable.Range(0, 4).Where(i => Rock._arrows[i].activeSelf).ToArray();

    [Fact]
    public void ADeadEndShowsTheWayBackTheReloadRestartsAndTheExitEndsTheGame()
    {
        var play = new Play("RockLabirintGame").Wait(1);
        Assert.Equal(new[] { Right, Down, Left }, Arrows);
        var crossing = Rock.transform.position;
        play.Since();
        play.Click(Rock._arrows[Right]).Wait(1);
        Assert.Contains("sound: click", play.Since());
        Assert.Equal(new[] { Left }, Arrows);
        var first = Rock;
        play.Click(Play.All<UnityEngine.Transform>().Single(t => t.name == "reload").gameObject).Wait(2.5f);
        // Reloading replaces the rock object instead of moving the old one back.
        Assert.NotSame(first, Rock);
        Assert.Equal(crossing, Rock.transform.position);
        Assert.DoesNotContain("Level done!", play.Since());
        play.Click(Rock._arrows[Down]).Wait(1.5f);
        Assert.Equal(new[] { Up, Right }, Arrows);
        play.Click(Rock._arrows[Right]).Wait(2.5f);
        Assert.Contains("Level done!", play.Log);
        play.Ended();
    }
}
