/*
 * Builds the ShellsGame scene: a shell prefab over four kinds with goodShell first, four spawn
 * points at x = -4.5, -1.5, 1.5 and 4.5, and toAsk set to 3.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void ShellsGame()
    {
        var game = Game<global::ShellsGame>();
        var clips = Clips("good", "bad");
        game.goodFXClip = clips[0];
        game.badFXClip = clips[1];
        game.starsFX = Fx("stars");
        game.shellPrefab = Engine.Prefab(Seq("shell", null, 0, 0, "goodShell", "snail", "stone", "starfish"));
        game.spawnPositions = new Transform[4];
        for (int i = 0; i < 4; i++) game.spawnPositions[i] = Obj("spawn" + (i + 1), null, -4.5f + 3 * i, 0).transform;
        game.toAsk = 3;
    }
}
