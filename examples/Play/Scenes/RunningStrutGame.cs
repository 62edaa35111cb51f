using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void RunningStrutGame()
    {
        var game = Game<global::RunningStrutGame>();
        // A trigger with a kinematic body, so that what moves through it is seen.
        GameObject Trigger(GameObject g)
        {
            g.GetComponent<BoxCollider2D>().isTrigger = true;
            g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            return g;
        }
        game.gameClips = Clips("hit", "jump", "duck");
        game.puffFX = Fx("puff");
        game.cloudsTransform = Sprite("clouds", null, 0, 4, 0).transform;
        game.housesTransform = Obj("houses").transform;
        game.grassesTransform = Obj("grasses").transform;
        game.cloudsEndPositionX = -6; game.housesEndPositionX = -12; game.grassesEndPositionX = -24;
        game.cloudsMoveDuration = game.housesMoveDuration = game.grassesMoveDuration = 12;
        game.houseSequences = new ObjectSequence[2];
        for (int i = 0; i < 2; i++) game.houseSequences[i] = Seq<ObjectSequence>("house", game.housesTransform, 8 * i, 1, 0, 0, "red", "blue", "green");
        // On the running ground, a low obstacle at the strut's feet (a jump lifts the body over it) and a high one just
        // above its head (a jump lifts the body into it; ducking is the animator's, which here only records the state).
        game.obstacleSequences = new ObjectSequence[2];
        for (int i = 0; i < 2; i++)
        {
            var o = Seq<ObjectSequence>(i == 0 ? "low" : "high", game.grassesTransform, 6 + 10 * i, i == 0 ? -3.6f : -1f, 0.6f, 0.6f, i == 0 ? new[] { "stone", "log" } : new[] { "branch", "bird" });
            o.gameObject.AddComponent<ObstacleType>().obstacleType = i == 0 ? ObstacleTypeEnum.DOWN : ObstacleTypeEnum.UP;
            foreach (var c in o.children) c.tag = "obstacleType";
            game.obstacleSequences[i] = o;
        }
        var strut = Sprite("strut", null, -5, -3, 0);
        game.strutTransform = strut.transform;
        game.strutAnimator = strut.AddComponent<Animator>();
        game.strutBody = Trigger(Sprite("body", strut.transform, 0, 0, 0.6f, 2));
        game.strutSmoke = Obj("smoke", strut.transform, 0, -1);
        game.strutSmoke.SetActive(false);
        game.obstacleTypeDetector = Obj("detector", null, -2.5f, -2);
        game.obstacleTypeDetector.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 5);
        Trigger(game.obstacleTypeDetector);
        game.happyFaces = new[] { Sprite("happy", null, -7, 4, 0), Sprite("happy", null, 7, 4, 0) };
        game.sadFaces = new[] { Sprite("sad", null, -7, 4, 0), Sprite("sad", null, 7, 4, 0) };
        foreach (var s in game.sadFaces) s.SetActive(false);
    }
}
