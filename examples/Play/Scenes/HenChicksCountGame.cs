/*
 * Builds the HenChicksCountGame scene: a hen with four moods, a chick prefab with five looks and
 * jump settings, five spots for chicks and five number buttons below them. Spot i and button i
 * share the same x.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void HenChicksCountGame()
    {
        var game = Game<global::HenChicksCountGame>();
        game.gameClips = Clips("good", "bad", "jump");
        game.starsFX = Fx("stars");
        game.hen = Seq("hen", null, -6, 0, "sleeping", "scared", "happy", "sad");
        game.spawnPoint = Obj("henPlace", null, -6, -0.5f).transform;
        // Up to five chicks, each a look of its own; a look's second child is the body that bobs.
        var chick = Obj("chick").AddComponent<Chicken>();
        for (int i = 0; i < 5; i++)
        {
            var look = Obj("chick" + (i + 1), chick.transform);
            Obj("legs", look.transform);
            // A width of 0 gives the body no collider, and the chick ends up with no collider at
            // all.
            Sprite("body", look.transform, 0, 0, 0);
        }
        chick.setCurrentChildIndex(0);
        chick.y_bottom = -0.1f;
        chick.duration = 0.15f;
        chick.jumpPower = 1.5f;
        chick.jumpDuration = 0.6f;
        game.chickenPrefab = Engine.Prefab(chick);
        game.positions = new Transform[5];
        game.numberButtons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Spots and buttons run along x = -3, -1, 1, 3, 5 (-3 + 2i); the buttons sit lower, at
            // y = -4.3.
            game.positions[i] = Obj("spot" + (i + 1), null, -3 + 2 * i, -2).transform;
            game.numberButtons[i] = Sprite("number" + (i + 1), null, -3 + 2 * i, -4.3f, 1.5f, 1.5f);
        }
    }
}
