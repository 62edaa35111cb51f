/*
 * Builds the TurtleDiveGame scene: a sea background, a turtle that is a kinematic trigger with an
 * Animator and a head, and an enemy sequence of fish, jellyfish and shark starting at x = 15.
 */
using UnityEngine;

public static partial class Scenes
{
    public static void TurtleDiveGame()
    {
        var game = Game<global::TurtleDiveGame>();
        game.gameClips = Clips("hide", "dive", "spin", "blink");
        game.bgTransform = Sprite("sea", null, 0, 0, 0).transform;
        var turtle = Sprite("turtle", null, 0, 1, 2, 1, 1);
        // A trigger with a kinematic body detects overlaps without pushing anything.
        turtle.GetComponent<BoxCollider2D>().isTrigger = true;
        turtle.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        game.turtle = turtle;
        game.turtleTransform = turtle.transform;
        game.turtleAnimator = turtle.AddComponent<Animator>();
        var head = Sprite("head", turtle.transform, 1, 0, 0);
        game.turtlePartsRenderers = new[] { turtle.GetComponent<SpriteRenderer>(), head.GetComponent<SpriteRenderer>() };
        game.enemySequence = Seq("enemy", null, 15, 1, "fish", "jellyfish", "shark");
        game.enemyTransform = game.enemySequence.transform;
    }
}
