/*
 * Builds the EatBananasGame scene: a dinosaur with idle, sad and eat faces and a nose point, a
 * relisten button, and ten clickable bananas in a row. Each banana is a sequence over five big and
 * five small colours and is tagged with its size.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void EatBananasGame()
    {
        var game = Game<global::EatBananasGame>();
        string[] colors = { "yellow", "green", "red", "orange", "purple" };
        game.gameClips = Clips("good", "bad", "eat");
        game.sizeBananaClips = Clips("banana", "big", "small");
        game.colorBananaClips = Clips(colors);
        game.starsFX = Fx("stars");
        game.relistenButton = Sprite("relisten", null, -8.5f, -4.5f);
        var dino = Obj("dino", null, 0, -3);
        game.dinoTransform = dino.transform;
        game.dinoSequence = Seq<ObjectSequence>("body", dino.transform, 0, 0, 0, 0, "idle", "sad", "eat");
        game.dinoNosePoint = Obj("nose", dino.transform, 0.5f, 1).transform;
        // Each banana (children: the big colours, then the small ones) hangs from its own place; big and small alternate.
        var names = colors.Select(c => "big_" + c).Concat(colors.Select(c => "small_" + c)).ToArray();
        game.bananaSequences = new ObjectSequence[10];
        for (int i = 0; i < 10; i++)
        {
            // Places run from x = -8.1 to 8.1 in steps of 1.8, all at y = 3.
            var place = Obj("place" + (i + 1), null, -8.1f + 1.8f * i, 3);
            var banana = Seq<ObjectSequence>("banana", place.transform, 0, 0, 0, 0, names);
            banana.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
            banana.gameObject.AddComponent<BananaType>().bananaType = i % 2 == 0 ? BananaType.BananaTypes.Big : BananaType.BananaTypes.Small;
            game.bananaSequences[i] = banana;
        }
    }
}
