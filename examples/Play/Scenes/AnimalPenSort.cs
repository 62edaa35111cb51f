/*
 * Builds the AnimalPenSort scene: a small and a large pen with five animal slots each, plus a
 * shape prefab. All of them are sequences over the same ten kinds, so one index names the same
 * animal everywhere.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void AnimalPenSort()
    {
        var game = Game<global::AnimalPenSort>();
        // One index space for the shape and the pens' animals: a name starting with "2" is a large animal.
        string[] kinds = { "1_chick", "1_duckling", "1_kitten", "1_puppy", "1_bunny", "2_cow", "2_horse", "2_pig", "2_goat", "2_donkey" };
        game.gameClips = Clips("good", "bad", "win");
        game.flowersFX = Fx("flowers");
        game.bigFlowersFX = Fx("bigFlowers", 2);
        game.fullColor = Color.white;
        game.disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        game.sides = new[] { Sprite("smallPen", null, -4.5f, -1.5f, 7, 5), Sprite("largePen", null, 4.5f, -1.5f, 7, 5) };
        var pens = new[] { game.smallAnimals = new ObjectSequence[5], game.largeAnimals = new ObjectSequence[5] };
        for (int p = 0; p < 2; p++)
            for (int i = 0; i < 5; i++)
            {
                pens[p][i] = Seq<ObjectSequence>("animal", game.sides[p].transform, -2.4f + 1.2f * i, 0, 0, 0, kinds);
                // Slot i of pen p starts on kind 5p + i, so pen 0 shows the five small kinds and
                // pen 1 the five large ones; for example, p = 1, i = 2 gives index 7, "2_pig".
                pens[p][i].setCurrentChildIndex(5 * p + i);
            }
        game.shapePrefab = Engine.Prefab(Seq<ObjectSequence>("shape", null, 0, 3.5f, 0, 0, kinds));
    }
}
