/*
 * Reads the asked carrot count from the printed question. It clicks a basket whose number of
 * "carrot" children differs and expects a bad answer with no new question. It replays the question
 * with the relisten button, then clicks the matching basket, which must be emptied. Three rounds
 * end the game.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class RabbitCountCarrotsTest
{
    [Fact]
    public void AWrongBasketIsBadAndTheAskedCountEachTimeEndsTheGame()
    {
        var play = new Play("RabbitCountCarrots");
        var said = play.Since();
        for (int round = 0; round < 3; round++)
        {
            // The text in said comes from load or from the last good answer, which carries the
            // next question.
            int asked = int.Parse(Regex.Match(said, @"Asking for : (\d) carrots!").Groups[1].Value);
            // Picks the first basket whose carrot count matches the asked count when right is
            // true, or differs from it when right is false.
            ObjectSequence Basket(bool right) => Play.All<ObjectSequence>().First(b => b.name.StartsWith("basket")
                && (b.GetComponentsInChildren<Transform>().Count(t => t.name == "carrot") == asked) == right);
            play.Click(Basket(false).gameObject).Wait(1.2f);
            said = play.Since();
            Assert.Contains("BAD!", said);
            Assert.Contains("sound: bad", said);
            Assert.DoesNotContain("Asking", said);
            play.Do("click relistenButton");
            Assert.Contains("sound: carrots" + asked, play.Since());
            var right = Basket(true);
            play.Click(right.gameObject).Wait(2);
            said = play.Since();
            Assert.Contains("GOOD!", said);
            Assert.DoesNotContain(right.GetComponentsInChildren<Transform>(), t => t.name == "carrot");
        }
        play.Ended();
    }
}
