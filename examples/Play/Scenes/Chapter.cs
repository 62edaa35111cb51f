/*
 * Puts the chapter interface together from the shared builders. The capitol component holds the
 * indicator, each button carries its own inactive light child and a hand cursor, and the title's
 * letters are children of the animation that scales them.
 */
using UnityEngine;

public static partial class Scenes
{
    // The chapter screen: the chapter indicator, two chapter buttons (the second locked: gray), the title's letters.
    public static void Chapter()
    {
        var capitol = Obj("capitol").AddComponent<TaffInterfaceCapitol>();
        capitol.capIndicator = Seq<EduUtils.Visual.ObjectSequence>("indicator", capitol.transform, 0, 4, 0, 0, "chapter0", "chapter1", "chapter2", "chapter3", "chapter4");
        for (int i = 0; i < 2; i++)
        {
            // Buttons go at x = -2 and 2 (4i - 2), each with a 2 by 1 collider for clicks.
            var button = Sprite(i == 0 ? "play" : "locked", null, 4 * i - 2, -2, 2, 1);
            button.AddComponent<TaffInterfaceCapButton>();
            if (i == 1) button.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            // A width of 0 gives the light no collider of its own on top of the button's.
            Sprite("light", button.transform, 0, 0, 0).SetActive(false);
            button.AddComponent<UICursor>().cursorTexture = new Texture2D(32, 32) { name = "hand" };
        }
        var title = Obj("title", null, 0, 2).AddComponent<TaffLetterAnimation>();
        title.letters = new Transform[4];
        // The letters of "TAFF" sit at x = -1.5, -0.5, 0.5 and 1.5, centred on the title.
        for (int i = 0; i < 4; i++) title.letters[i] = Sprite("TAFF"[i].ToString(), title.transform, i - 1.5f, 0, 0).transform;
        title.scaleValue = 1.3f;
        title.duration = title.scaleDuration = 0.2f;
        title.time = 1;
        title.repeatRate = 3;
    }
}
