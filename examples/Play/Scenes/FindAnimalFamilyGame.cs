/*
 * Builds the FindAnimalFamilyGame scene: one animal on top and three family boxes below, each with
 * a go point and two member sequences. All sequences run over the same six kinds, so the animal's
 * index can be compared with a family member's.
 */
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void FindAnimalFamilyGame()
    {
        var game = Game<global::FindAnimalFamilyGame>();
        string[] kinds = { "cow", "sheep", "pig", "horse", "dog", "cat" };
        game.gameClips = Clips("good", "bad");
        game.starsFX = Fx("stars");
        game.animalSequence = Seq<ObjectSequence>("animal", null, 0, 2.5f, 0, 0, kinds);
        game.animalTransform = game.animalSequence.transform;
        game.familyBoxes = new GameObject[3];
        game.goPoints = new Transform[3];
        game.animalFamilies = new MultiDimensionalSpriteArray[3];
        for (int i = 0; i < 3; i++)
        {
            // Boxes sit at x = -5, 0 and 5, each with a 4 by 3 collider for clicks.
            var box = Sprite("box" + (i + 1), null, -5 + 5 * i, -2, 4, 3);
            game.familyBoxes[i] = box;
            game.goPoints[i] = Obj("goPoint", box.transform, 0, -0.8f).transform;
            var family = new MultiDimensionalSpriteArray { elements = new ObjectSequence[2] };
            for (int m = 0; m < 2; m++)
            {
                // Members sit at x = -0.8 and 0.8 inside the box and are shrunk to 0.8 scale on
                // the next line.
                family[m] = Seq<ObjectSequence>("member" + (m + 1), box.transform, -0.8f + 1.6f * m, 0.5f, 0, 0, kinds);
                family[m].transform.localScale = new Vector3(0.8f, 0.8f, 1);
            }
            game.animalFamilies[i] = family;
        }
    }
}
