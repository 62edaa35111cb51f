/*
 * Plays five rounds of FindAnimalFamilyGame. Each round finds the box whose sequence shows the
 * same child index as the animal, clicks a wrong box and then the right one, and expects only a
 * bad answer with the question unchanged. It then clicks the right box again for a good answer.
 * The fifth good answer ends the game.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class FindAnimalFamilyGameTest
{
    [Fact]
    public void WrongBoxIsBadAndTheFamilyBoxEachGameEndsTheGame()
    {
        var play = new Play("FindAnimalFamilyGame");
        var boxes = new[] { "box1", "box2", "box3" }.Select(Host.Find).ToArray();
        var animal = Play.All<ObjectSequence>().Single(s => s.name == "animal");
        for (int game = 0; game < 5; game++)
        {
            var right = boxes.Single(b => b.GetComponentInChildren<ObjectSequence>().CurrentChildIndex == animal.CurrentChildIndex);
            var asked = animal.CurrentChildIndex;
            play.Since();
            play.Click(boxes.First(b => b != right)).Click(right).Wait(1);
            Assert.Equal("Bad\nsound: bad\n", play.Since()); // the shake holds clicks
            Assert.Equal(asked, animal.CurrentChildIndex);
            play.Click(right).Wait(5);
            Assert.StartsWith("Good\nsound: good\n", play.Since());
        }
        play.Ended();
    }
}
