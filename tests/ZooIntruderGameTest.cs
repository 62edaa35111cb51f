/*
 * With seed 3, each of three rounds checks that the intruders (FaceLook objects) stand within x
 * ±9.6. Clicking an animal under "animal" must give only a bad answer. Each intruder clicked must
 * then give a good answer and move off to x −12 or 12, according to the way it faces.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZooIntruderGameTest
{
    [Fact]
    public void AZooAnimalIsBadAndFindingEveryIntruderEachRoundEndsTheGame()
    {
        var play = new Play("ZooIntruderGame", 3);
        for (int round = 0; round < 3; round++)
        {
            var intruders = Play.All<FaceLook>();
            // Expects one intruder in the first two rounds and two or three in the last.
            Assert.InRange(intruders.Length, round < 2 ? 1 : 2, round < 2 ? 1 : 3);
            Assert.All(intruders, f => Assert.InRange(f.transform.position.x, -9.6f, 9.6f));
            var animal = Play.All<SpriteRenderer>().First(r => r.transform.parent.name == "animal");
            play.Since();
            play.Click(animal.gameObject).Wait(1);
            var said = play.Since();
            Assert.Contains("BAD!", said);
            Assert.Contains("sound: bad", said);
            Assert.DoesNotContain("Good!", said);
            foreach (var intruder in intruders)
            {
                play.Click(intruder.gameObject).Wait(1.3f);
                Assert.Contains("Good!", play.Since());
                // A left-facing intruder leaves to −12 and any other to 12, within two decimal
                // places.
                Assert.Equal(intruder.faceLook == FaceLookEnum.LEFT ? -12f : 12f, intruder.transform.position.x, 2);
            }
            play.Wait(4);
        }
        play.Ended();
    }
}
