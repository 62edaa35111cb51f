/*
 * Builds the SheepfoldGame scene: three sheepfold definitions, each pairing a question clip name
 * with a sheep type and count, a check button and a relisten button, and six sheep prefabs made by
 * the local Sheep function.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Three white and three black sheep prefabs: Sheep/sheep (a sequence of the states WAKE_UP, UP_JUMP, SIDE_JUMP),
    // each state a sprite whose first child is its hidden border.
    public static void SheepfoldGame()
    {
        var game = Game<global::SheepfoldGame>();
        game.gameClips = Clips("good", "bad", "click");
        game.qClips = Clips("white2", "black1", "black3");
        game.starsFX = Fx("stars");
        // Each songString repeats the qClips name at the same position.
        game.sheepfoldDefinitions.Add(new SheepfoldDefinition { songString = "white2", type = SheepType.WHITE, sheepCount = 2 });
        game.sheepfoldDefinitions.Add(new SheepfoldDefinition { songString = "black1", type = SheepType.BLACK, sheepCount = 1 });
        game.sheepfoldDefinitions.Add(new SheepfoldDefinition { songString = "black3", type = SheepType.BLACK, sheepCount = 3 });
        game.checkButton = Sprite("checkButton", null, 8, -4);
        game.relisetButton = Sprite("relistenButton", null, 8, 4);
        Sheep Sheep(SheepType type, float x)
        {
            var sheep = Obj(type == SheepType.WHITE ? "whiteSheep" : "blackSheep", null, x, 0).AddComponent<Sheep>();
            sheep.type = type;
            // The states are sleeping, standing and jumping, each with a 2 by 1.5 collider.
            var states = Seq<ObjectSequence>("sheep", sheep.transform, 0, 0, 2, 1.5f, "sleeping", "standing", "jumping");
            // Each state gets an inactive border child with no collider (width 0).
            foreach (var state in states.children) Sprite("border", state.transform, 0, 0, 0).SetActive(false);
            sheep.setCurrentChildIndex(0);
            return Engine.Prefab(sheep);
        }
        // White sheep go at x = -7.5, -5 and -2.5 and black ones at 2.5, 5 and 7.5; Sheep returns
        // the Engine.Prefab of each.
        game.whiteSheeps = new[] { Sheep(SheepType.WHITE, -7.5f), Sheep(SheepType.WHITE, -5), Sheep(SheepType.WHITE, -2.5f) };
        game.blackSheeps = new[] { Sheep(SheepType.BLACK, 2.5f), Sheep(SheepType.BLACK, 5), Sheep(SheepType.BLACK, 7.5f) };
    }
}
