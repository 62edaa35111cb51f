using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // The ball rests on a trapdoor that every way opens. Under it the middle shape's cup; the side ways each have a
    // ramp hanging at its hinge that swings up under the trapdoor and leads the ball into its shape's cup.
    public static void BallWayGame()
    {
        var game = Game<global::BallWayGame>();
        game.gameClips = Clips("goal", "error", "drop");
        game.shapeClips = Clips("circle", "square", "triangle");
        game.relistenButton = Sprite("relisten", null, -8, 4.5f);
        game._stars = Fx("stars");
        game.ball = Seq<ObjectSequence>("ball", null, 0, 3.4f, 0, 0, "red", "blue", "green").gameObject;
        game.ball.tag = "ball";
        game.ball.AddComponent<CircleCollider2D>().radius = 0.3f;
        game.ball.AddComponent<Rigidbody2D>();
        var trapdoor = BallGate("trapdoor", -0.5f, 3f, 0, -90, 1f);
        game.shapes = new GameObject[3];
        game.ways = new PathWay[3];
        for (int i = 0; i < 3; i++)
        {
            float x = 5f * (i - 1);
            var shape = game.shapes[i] = Sprite(game.shapeClips[i].name, null, x, -3.5f, 2.4f, 1.6f);
            shape.GetComponent<BoxCollider2D>().isTrigger = true;
            foreach (var (wx, wy, w, h) in new[] { (0f, -0.9f, 3.2f, 0.2f), (-1.5f, 0f, 0.2f, 2f), (1.5f, 0f, 0.2f, 2f) })
                Obj("cup", shape.transform, wx, wy).AddComponent<BoxCollider2D>().size = new Vector2(w, h);
            game.ways[i] = Obj("way_" + shape.name).AddComponent<PathWay>();
            game.ways[i].gates = i == 1 ? new[] { trapdoor }
                : new[] { trapdoor, BallGate("ramp_" + shape.name, 3f * (i - 1), -1f, i == 0 ? 270 : 90, i == 0 ? 20 : -20, (1 - i) * 4.4f) };
        }
    }

    // A door turning about its hinge at (x, y) from angle to openingAngle; its plank reaches `length` along its x.
    static DoorWay BallGate(string name, float x, float y, float angle, float openingAngle, float length)
    {
        var door = Obj(name, null, x, y).AddComponent<DoorWay>();
        door.openingAngle = openingAngle;
        Sprite("plank", door.transform, length / 2, 0, Mathf.Abs(length), 0.2f);
        door.transform.eulerAngles = new Vector3(0, 0, angle);
        return door;
    }
}
