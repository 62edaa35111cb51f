/*
 * Waits for kangaroos to rise and drop, then photographs a raised one three times. Before the
 * first photo, it clicks a hidden kangaroo for a bad answer that must leave the raised one up.
 * After each photo it watches for 6 s that at most one kangaroo is active, and counts one more
 * photo clone per photo.
 */
using System.Linq;
using Xunit;

public class KangarooPhotoGameTest
{
    /// <summary>
    /// The first kangaroo in its correct position, or null when none is raised.
    /// </summary>
    static Kangaroo Up() => Play.All<Kangaroo>().FirstOrDefault(k => k.isInCorrectPosition);

    static void WaitUntil(Play play, bool up)
    {
        // Polls in steps of 0.1 s for at most 100 steps, 10 s of game time. A state that never
        // comes therefore fails the later assertions instead of hanging the test.
        for (int t = 0; t < 100 && (Up() != null) != up; t++) play.Wait(0.1f);
    }

    [Fact]
    public void AClickOnAHiddenKangarooIsBadAndAPhotoOfEachRaisedOneEndsTheGame()
    {
        var play = new Play("KangarooPhotoGame");
        for (int photo = 0; photo < 3; photo++)
        {
            if (photo == 0)
                for (int shown = 0; shown < 2; shown++)     // two shows pass: the photo ends the draw's round
                {
                    WaitUntil(play, true);
                    WaitUntil(play, false);
                }
            WaitUntil(play, true);
            var up = Up();
            Assert.NotNull(up);
            if (photo == 0)
            {
                var hidden = Play.All<Kangaroo>().First(k => !k.isActive);
                play.Since();
                play.Click(hidden.smallGangaroo.CurrentChild);
                Assert.Contains("Bad!\nsound: bad", play.Since());
                Assert.True(up.isInCorrectPosition);
            }
            play.Click(up.smallGangaroo.CurrentChild);
            Assert.Contains("GOOD!", play.Since());
            for (int t = 0; t < 60; t++)       // with seed 1 the next round shows the photographed one again
            {
                play.Wait(0.1f);
                Assert.True(Play.All<Kangaroo>().Count(k => k.isActive) <= 1);
            }
            Assert.Equal(photo + 1, Play.All<EduUtils.Visual.ObjectSequence>().Count(s => s.name == "photo(Clone)"));
        }
        play.Ended();
    }
}
