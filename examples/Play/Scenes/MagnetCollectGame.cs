/*
 * Builds the MagnetCollectGame scene: an arm carrying a kinematic trigger magnet, marker
 * transforms for the arm's left and right swing ends, the up and end positions, and three bottles.
 * Each bottle is tagged as a magnet object and is a sequence over four shapes.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void MagnetCollectGame()
    {
        var game = Game<global::MagnetCollectGame>();
        game.gameClips = Clips("down", "catch", "up", "allCollected");
        game.starsFX = Fx("stars");
        // The arm hangs from (0, 4) and swings the magnet, 3 below, between -30 and 30 degrees.
        game.ataTransform = Sprite("arm", null, 0, 4, 0).transform;
        game.magnet = Sprite("magnet", game.ataTransform, 0, -3);
        // Because the magnet is a trigger with a kinematic body, bottles overlapping it raise
        // trigger events instead of being pushed.
        game.magnet.GetComponent<BoxCollider2D>().isTrigger = true;
        game.magnet.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        game.magnetTransform = game.magnet.transform;
        game.ataLeftPosAndRotation = Obj("armLeft", null, -1.5f, 1.4f).transform;
        game.ataLeftPosAndRotation.eulerAngles = new Vector3(0, 0, -30);
        game.ataRightPosAndRotation = Obj("armRight", null, 1.5f, 1.4f).transform;
        game.ataRightPosAndRotation.eulerAngles = new Vector3(0, 0, 30);
        game.timeCalcDuration = 1;
        game.goUpPosition = new Vector3(0, 8);
        game.endPositon = new Vector3(0, 0);
        // The bottles stand where the dropped magnet lands: the arm's foot goes down to the magnet's x.
        game.bottleObjects = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            // Bottles stand at x = -3, 0 and 3 (3i - 3), on y = -3.
            var b = Seq<ObjectSequence>("bottle", null, 3 * i - 3, -3, 0, 0, "circle", "square", "star", "triangle");
            b.gameObject.AddComponent<SpriteRenderer>();
            b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.5f);
            b.tag = "magnetObject";
            game.bottleObjects[i] = b;
        }
    }
}
