/*
 * Builds the RockLabirintGame scene with one level prefab. The level holds a rock with speed, a
 * sorting group, three poses with Animators and four arrows, on a grid of cells read from
 * RockMaze. Each cell's shown child, state and flags follow its character, and the rock starts on
 * the S cell.
 */
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Rendering;

public static partial class Scenes
{
    // The labyrinth, top row first: S start, . path, + intersection, X rock, E exit.
    static readonly string[] RockMaze = { "S+.X", "X.XX", "X..E" };

    public static void RockLabirintGame()
    {
        var game = Game<global::RockLabirintGame>();
        var clips = Clips("good", "click");
        game.goodFXClip = clips[0];
        game.clickFXClip = clips[1];
        game.starsFX = Fx("stars");
        game._reloadButton = Sprite("reload", null, 8, 4.5f);
        game._levels = new[] { Engine.Prefab(RockLevel()) };
    }

    static RockLevel RockLevel()
    {
        var level = Obj("level").AddComponent<RockLevel>();
        var grid = Obj("grid", level.transform).AddComponent<RockGrid>();
        var rock = Obj("rock", level.transform).AddComponent<RockController>();
        level._rock = rock;
        rock._speed = 0.3f;
        rock._grid = grid;
        rock._sortGroup = rock.gameObject.AddComponent<SortingGroup>();
        rock._root = Seq<ObjectSequence>("body", rock.transform, 0, 0, 0, 0, "side", "front", "back");
        foreach (var pose in rock._root.children) pose.AddComponent<Animator>();
        // Each way is a name plus a unit x and y offset, and its arrow sits 0.8 from the rock in
        // that direction at order 100.
        var ways = new[] { ("up", 0, 1), ("right", 1, 0), ("down", 0, -1), ("left", -1, 0) };
        rock._arrows = System.Array.ConvertAll(ways, w => Sprite("arrow_" + w.Item1, rock.transform, 0.8f * w.Item2, 0.8f * w.Item3, 0.5f, 0.5f, 100));
        for (int row = 0; row < RockMaze.Length; row++)
            for (int x = 0; x < RockMaze[row].Length; x++)
            {
                char c = RockMaze[row][x];
                // Rows count from the top while y counts from the bottom, so with three rows, row
                // 0 gets y = 2.
                int y = RockMaze.Length - 1 - row;
                // Cells are 1.5 apart starting at (-2.25, -1.5), so the 4 by 3 maze spans x -2.25
                // to 2.25 and y -1.5 to 1.5.
                var cell = Obj($"cell{x}{y}_{row}", grid.transform, -2.25f + 1.5f * x, -1.5f + 1.5f * y).AddComponent<RockCell>();
                Sprite("path", cell.transform, 0, 0, 0);
                Sprite("stone", cell.transform, 0, 0, 0);
                cell.setCurrentChildIndex(c == 'X' ? 1 : 0);
                cell.cellState = c == 'X' ? RockCell.CellState.OBJECT : RockCell.CellState.EMPTY;
                cell.isIntersection = c == '+';
                cell.isExitCell = c == 'E';
                if (c == 'S') rock._startCell = cell;
            }
        // RockMaze must contain an S, or _startCell is still unset when read here.
        rock.transform.position = rock._startCell.transform.position;
        return level;
    }
}
