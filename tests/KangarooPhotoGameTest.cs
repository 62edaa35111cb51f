using System.Linq;
using Xunit;

public class KangarooPhotoGameTest
{
    static Kangaroo Up() => Play.All<Kangaroo>().FirstOrDefault(k => k.isInCorrectPosition);

    [Fact]
    public void AClickOnAHiddenKangarooIsBadAndAPhotoOfEachRaisedOneEndsTheGame()
    {
        var play = new Play("KangarooPhotoGame");
        for (int photo = 0; photo < 3; photo++)
        {
            for (int t = 0; t < 100 && Up() == null; t++) play.Wait(0.1f);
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
            play.Click(up.smallGangaroo.CurrentChild).Wait(4);
            Assert.Contains("GOOD!", play.Since());
            Assert.Equal(photo + 1, Play.All<EduUtils.Visual.ObjectSequence>().Count(s => s.name == "photo(Clone)"));
        }
        play.Ended();
    }
}
