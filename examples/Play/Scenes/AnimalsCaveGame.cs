/*
 * Builds the AnimalsCaveGame scene: an animal spot and three stones, each stone holding an animal
 * sequence. All of them run over the same five kinds, so one index names one animal in both
 * places.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void AnimalsCaveGame()
    {
        var game = Game<global::AnimalsCaveGame>();
        string[] kinds = { "bear", "fox", "wolf", "hedgehog", "owl" };
        var clips = Clips("good", "bad");
        game.goodFXClip = clips[0];
        game.badFXClip = clips[1];
        game.starsFX = Fx("stars");
        game.animalsSpot = Seq<ObjectSequence>("animalSpot", null, 0, 3, 0, 0, kinds);
        game.stones = new GameObject[3];
        game.animals = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            // Stones sit at x = -5, 0 and 5, are drawn at sorting order 1, and have a 3 by 2.5 box
            // for clicks.
            game.stones[i] = Sprite("stone" + (i + 1), null, -5 + 5 * i, -1.5f, 3, 2.5f, 1);
            game.animals[i] = Seq<ObjectSequence>("animal", game.stones[i].transform, 0, 0, 0, 0, kinds);
        }
        game.toAsk = 3;
    }
}
