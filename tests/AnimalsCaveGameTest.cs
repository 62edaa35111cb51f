/*
 * Plays three rounds of the cave game with a fixed seed: in each, the three stones must show
 * different animals, a stone not matching the spot animal must give the bad reply and keep the
 * spot unchanged, and the matching stone must give the good reply; then the game ends.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class AnimalsCaveGameTest
{
    [Fact]
    public void WrongStoneIsBadAndTheSpotAnimalsStoneEachRoundEndsTheGame()
    {
        var play = new Play("AnimalsCaveGame", seed: 4);
        var stones = new[] { "stone1", "stone2", "stone3" }.Select(Host.Find).ToArray();
        var spot = Play.All<ObjectSequence>().Single(s => s.name == "animalSpot");
        for (int round = 0; round < 3; round++)
        {
            // The right stone is the one whose sequence shows the same child index as the spot.
            var right = stones.First(s => s.GetComponentInChildren<ObjectSequence>().CurrentChildIndex == spot.CurrentChildIndex);
            var wrong = stones.First(s => s.GetComponentInChildren<ObjectSequence>().CurrentChildIndex != spot.CurrentChildIndex);
            var asked = spot.CurrentChildIndex;
            Assert.Equal(3, stones.Select(s => s.GetComponentInChildren<ObjectSequence>().CurrentChildIndex).Distinct().Count());
            play.Since();
            play.Click(wrong).Wait(0.5f);
            Assert.Equal("sound: bad\nBad!\n", play.Since());
            Assert.Equal(asked, spot.CurrentChildIndex);
            play.Click(right).Wait(3.5f);
            Assert.StartsWith("Good!\nsound: good\n", play.Since());
        }
        play.Ended();
    }
}
