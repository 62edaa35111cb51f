using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void ZooPuzzleGame()
    {
        var game = Game<global::ZooPuzzleGame>();
        var clips = Clips("good", "bad", "click", "puzzleEnd");
        game.goodFXClip = clips[0];
        game.badFXClip = clips[1];
        game.clickFXClip = clips[2];
        game.puzzleEndFXClip = clips[3];
        game.starsFX = Fx("stars");
        game.hearthsFX = Fx("hearts");
        string[] animals = { "Lion", "Zebra", "Giraffe" }, shapes = { "piece1", "piece2", "piece3", "piece4" };
        game.mainBg = Sprite("mainBg", null, 0, 0, 0);
        game.bgSequence = Seq<ObjectSequence>("bg", null, 0, 0, 0, 0, animals);
        game.frameSequence = Seq<ObjectSequence>("frame", null, -3, 0, 0, 0, animals);
        game.animalSequence = Seq<ObjectSequence>("animal", null, -3, 0, 0, 0, animals);
        foreach (var a in game.animalSequence.children) a.AddComponent<Animator>();
        // The puzzle: per animal four slots in a square, each slot showing its own shape.
        game.puzzlePieceSequence = Obj("puzzle", null, -3, 0).AddComponent<ObjectSequence>();
        // The loose pieces: per animal three, each able to take any shape; their places come from positions.
        game.rightPieceSequence = Obj("pieces", null, 5, 0).AddComponent<ObjectSequence>();
        foreach (var animal in animals)
        {
            var puzzle = Obj(animal, game.puzzlePieceSequence.transform);
            for (int k = 0; k < 4; k++)
                Seq<PuzzlePiece>("slot", puzzle.transform, k % 2 * 1.6f - 0.8f, 0.8f - k / 2 * 1.6f, 1.5f, 1.5f, shapes).setCurrentChildIndex(k);
            var pieces = Obj(animal, game.rightPieceSequence.transform);
            for (int i = 0; i < 3; i++) Seq<ObjectSequence>("piece", pieces.transform, 0, 0, 1.5f, 1.5f, shapes);
        }
        game.puzzlePieceSequence.setCurrentChildIndex(0);
        game.rightPieceSequence.setCurrentChildIndex(0);
        // Per level the places of its missing pieces (as many as it misses), around the loose pieces' corner.
        var positions = Obj("positions", null, 5, 0).transform;
        int[] missing = { 2, 3, 3 };
        game.positions = new MultiDimensionalGameObjectArray[missing.Length];
        for (int l = 0; l < missing.Length; l++)
        {
            game.positions[l] = new MultiDimensionalGameObjectArray { elements = new GameObject[missing[l]] };
            for (int i = 0; i < missing[l]; i++) game.positions[l][i] = Obj("level" + (l + 1) + "_" + (i + 1), positions, l - 1, 2.5f - 2 * i);
        }
    }
}
