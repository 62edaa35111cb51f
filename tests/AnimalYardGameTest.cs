/*
 * Plays eight asks of the animal-yard game. When a gray animal with a name other than the asked
 * one exists, clicking it must give the bad reply and leave it gray, and the relisten button must
 * replay the name; clicking the named animal must then turn it to colour with a good reply, and
 * the game ends.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using Xunit;

public class AnimalYardGameTest
{
    [Fact]
    public void AWrongAnimalIsBadAndEachNamedAnimalGetsItsColourToTheEnd()
    {
        var play = new Play("AnimalYardGame");
        var said = play.Since();
        for (int ask = 0; ask < 8; ask++)
        {
            // The asked name is the last "sound: NAME" in the output so far.
            var name = Regex.Matches(said, @"sound: (\w+)").Last().Groups[1].Value;
            ObjectSequence Kind(ClickableAnimal a) => a.animalChild.CurrentChild.GetComponent<ObjectSequence>();
            var wrong = Play.All<ClickableAnimal>().FirstOrDefault(a => a._name != name && Kind(a).CurrentChild.name == "gray");
            if (wrong != null)
            {
                play.Click(Kind(wrong).CurrentChild).Wait(1.2f);
                said = play.Since();
                Assert.Contains("Bad!", said);
                Assert.Contains("sound: bad", said);
                Assert.Equal("gray", Kind(wrong).CurrentChild.name);
                play.Do("click relistenButton");
                Assert.Contains("sound: " + name, play.Since());
            }
            var right = Play.All<ClickableAnimal>().Single(a => a._name == name);
            play.Click(Kind(right).CurrentChild).Wait(0.1f);
            Assert.Equal("colour", Kind(right).CurrentChild.name);
            play.Wait(2.5f);
            said = play.Since();
            Assert.Contains("Good!", said);
        }
        play.Ended();
    }
}
