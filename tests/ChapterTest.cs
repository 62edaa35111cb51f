using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ChapterTest
{
    [Fact]
    public void IndicatorHoverLightsLettersAndCursorEachDoTheirJob()
    {
        var play = new Play("Chapter", chapter: 3);
        // Loading with chapter 3 selects the indicator's child at index 3.
        Assert.Equal(3u, Host.Find("indicator").GetComponent<ObjectSequence>().CurrentChildIndex);

        play.Do("point play").Wait(0.1f);                    // white: lights while the mouse is over it
        Assert.NotNull(Host.Find("play/light"));
        play.Do("point locked").Wait(0.1f);                  // left: goes dark; gray: never lights
        Assert.Null(Host.Find("play/light"));
        Assert.Null(Host.Find("locked/light"));

        var letters = Play.One<TaffLetterAnimation>().letters;
        // Pointing took 0.2 s, so this lands just past time 1. The first letter has grown and the
        // fourth has not started yet.
        play.Wait(0.85f);                                    // the first run, at time 1: one letter after another
        Assert.True(letters[0].localScale.x > 1.1f);
        Assert.Equal(1f, letters[3].localScale.x);
        play.Wait(1);
        // Compared to three digits: every letter is back to scale 1 between runs.
        Assert.All(letters, l => Assert.Equal(1f, l.localScale.x, 3));
        play.Wait(2.1f);                                     // again after repeatRate
        Assert.True(letters[0].localScale.x > 1.1f);

        var button = Host.Find("play");
        play.Do("send play ShowHand");
        Assert.Equal("hand", Cursor.current.name);
        play.Do("send play HideHand");
        Assert.Null(Cursor.current);
        // Shows the hand again so the re-enable below has a cursor to clear.
        play.Do("send play ShowHand");
        button.SetActive(false);
        button.SetActive(true);                              // enabled again: the cursor is cleared
        Assert.Null(Cursor.current);
    }
}
