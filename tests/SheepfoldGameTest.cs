/*
 * Three rounds. The last sound printed names the asked song, which selects a definition with a
 * sheep type and count. Picking a sheep of another type turns its picture's first child on.
 * Checking it gives a bad answer that clears the pick and removes the check button. After
 * relistening, the test picks as many sheep of the asked type as the count and checks for a good
 * answer.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SheepfoldGameTest
{
    [Fact]
    public void WrongSheepAreBadAndTheAskedSheepEachTimeEndTheGame()
    {
        var play = new Play("SheepfoldGame");
        var said = play.Since();
        for (int round = 0; round < 3; round++)
        {
            // Last() takes the most recent sound line, which the test treats as the question's
            // song.
            var song = Regex.Matches(said, @"sound: (\w+)").Last().Groups[1].Value;
            var asked = Play.One<SheepfoldGame>().sheepfoldDefinitions.Single(d => d.songString == song);
            // The picture is two sequences deep: the sheep's current child, then that child's
            // current child.
            GameObject Picture(Sheep s) => s.CurrentChild.GetComponent<ObjectSequence>().CurrentChild;
            var wrong = Play.All<Sheep>().First(s => s.type != asked.type);
            play.Click(Picture(wrong)).Wait(0.1f);
            Assert.True(Picture(wrong).transform.GetChild(0).gameObject.activeSelf);
            Assert.NotNull(Host.Find("checkButton"));
            play.Do("click checkButton").Wait(0.1f);
            said = play.Since();
            Assert.Contains("Bad!", said);
            Assert.Contains("sound: bad", said);
            Assert.False(Picture(wrong).transform.GetChild(0).gameObject.activeSelf);
            Assert.Null(Host.Find("checkButton"));
            play.Wait(1).Do("click relistenButton");
            Assert.Contains("sound: " + song, play.Since());
            // Take(sheepCount) picks exactly the asked number, even when more sheep of that type
            // stand in the fold.
            foreach (var s in Play.All<Sheep>().Where(s => s.type == asked.type).Take(asked.sheepCount))
                play.Click(Picture(s));
            play.Wait(0.1f).Do("click checkButton").Wait(3);
            said = play.Since();
            Assert.Contains("Good!", said);
        }
        play.Ended();
    }
}
