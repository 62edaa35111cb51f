/*
 * Builds the RoosterGrainGame scene: a kinematic grain prefab, water and mud sparkle effects, the
 * lower limit min_Y, and two levels. Each level has a five-state rooster and a puddle showing
 * water or mud, and the second level also has a wall tagged destroyer_wall.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void RoosterGrainGame()
    {
        var game = Game<global::RoosterGrainGame>();
        var clips = Clips("good", "bad");
        game.goodFXClip = clips[0];
        game.badFXClip = clips[1];
        game.starsFX = Fx("stars");
        game.sparkles = new[] { Fx("sparkles_water"), Fx("sparkles_mud") };
        var grain = Sprite("grain", null, 0, 3.5f, 0);
        grain.AddComponent<CircleCollider2D>().radius = 0.2f;
        grain.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        game.grainPrefab = Engine.Prefab(grain);
        game.min_Y = -5f;
        // Level 1: the rooster on the right, a water puddle on the left. Level 2: a mud puddle and a wall.
        game.levels = new[] { RoosterLevel("level1", 3, -3, 0), RoosterLevel("level2", -4, 0, 1) };
        // The wall is a child of level 2, so it is active only while that level is.
        Sprite("wall", game.levels[1].transform, 4, -2, 1, 3).tag = "destroyer_wall";
    }

    /// <summary>
    /// puddleKind picks the puddle's current child (0 water, 1 mud), and the level is returned
    /// inactive.
    /// </summary>
    static RoosterLevel RoosterLevel(string name, float roosterX, float puddleX, int puddleKind)
    {
        var level = Obj(name).AddComponent<RoosterLevel>();
        var rooster = Sprite("rooster", level.transform, roosterX, -3, 1.5f, 1.5f);
        foreach (var state in new[] { "stand", "look", "wait", "eat", "sad" }) Sprite(state, rooster.transform, 0, 0, 0);
        level.rooster = rooster.AddComponent<ObjectSequence>();
        level.rooster.setCurrentChildIndex(0);
        level.rooster.tag = "rooster";
        var puddle = Seq<ObjectSequence>("puddle", level.transform, puddleX, -3.5f, 1.5f, 0.5f, "water", "mud");
        // Both puddle kinds are tagged, so whichever one is current carries the tag.
        foreach (var kind in puddle.children) kind.tag = "puddle";
        puddle.setCurrentChildIndex(puddleKind);
        level.gameObject.SetActive(false);
        return level;
    }
}
