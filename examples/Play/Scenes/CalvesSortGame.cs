/*
 * Builds the CalvesSortGame scene: three cows at x = -5, 0 and 5 and a calf prefab, all sequences
 * over the same four coat kinds, so a calf's index can be matched against a cow's.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void CalvesSortGame()
    {
        var game = Game<global::CalvesSortGame>();
        string[] kinds = { "brown", "black", "white", "spotted" };
        game.gameClips = Clips("good", "bad");
        game.starsFX = Fx("stars");
        game.cows = new ObjectSequence[3];
        for (int i = 0; i < 3; i++) game.cows[i] = Seq<ObjectSequence>("cow" + (i + 1), null, -5 + 5 * i, 1, 3, 2.5f, kinds);
        game.vealPrefab = Engine.Prefab(Seq<ObjectSequence>("calf", null, 0, -3, 0, 0, kinds));
    }
}
