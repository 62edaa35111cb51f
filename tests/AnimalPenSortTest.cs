/*
 * Plays ten asks of the pen-sorting game: the wrong pen for the shape shown must give the bad
 * reply and keep the same shape, and the right pen must give the good reply and a fully opaque
 * matching animal; then the game ends.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class AnimalPenSortTest
{
    [Fact]
    public void WrongPenIsBadAndEachAnimalInItsPenEndsTheGame()
    {
        var play = new Play("AnimalPenSort");
        var small = Host.Find("smallPen");
        var large = Host.Find("largePen");
        for (int ask = 0; ask < 10; ask++)
        {
            var shape = Play.All<ObjectSequence>().Single(s => s.name == "shape(Clone)");
            // A current child whose name starts with "2" marks a large shape, which belongs in the
            // large pen.
            bool isLarge = shape.CurrentChild.name.StartsWith("2");
            play.Since();
            play.Click(isLarge ? small : large).Wait(0.5f);
            Assert.Equal("BAD!\nsound: bad\n", play.Since());
            Assert.Same(shape, Play.All<ObjectSequence>().Single(s => s.name == "shape(Clone)"));
            var pen = isLarge ? large : small;
            play.Click(pen).Wait(0.1f);
            Assert.StartsWith("GOOD!\nsound: good\n", play.Since());
            var lit = pen.GetComponentsInChildren<ObjectSequence>().Single(a => a.CurrentChildIndex == shape.CurrentChildIndex);
            Assert.Equal(1f, lit.CurrentChild.GetComponent<UnityEngine.SpriteRenderer>().color.a);
        }
        play.Wait(2.5f).Ended();
    }
}
