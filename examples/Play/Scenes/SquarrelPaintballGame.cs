/*
 * Builds the squirrel paintball scene and hands its objects to the game's fields: three hiding
 * places with two spots each, an aim, the squirrel as a six-face sequence, a row of three colours
 * and a paint-spot prefab. Each place's spots carry a "peek" child, which is where the squirrel
 * shows.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void SquarrelPaintballGame()
    {
        var game = Game<global::SquarrelPaintballGame>();
        game.gameClips = Clips("paintHit", "laugh", "allPainted");
        game.starsFX = Fx("stars");
        // Hiding places (the third is the hill), their colliders below where the squirrel peeks out. Each holds
        // its hiding spots; a spot's first child is where the squirrel peeks out.
        string[] places = { "bush", "tree", "hill" };
        game.hidingPlaceTransforms = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // x = 6 * i - 6 gives -6, 0 and 6, on sorting layers foreground1 to foreground3.
            var place = Sprite(places[i], null, 6 * i - 6, -2, 2, 1);
            place.GetComponent<SpriteRenderer>().sortingLayerName = "foreground" + (i + 1);
            // Two spots per place sit at x -0.5 and 0.5, each with its peek point 1.5 above.
            for (int s = 0; s < 2; s++) Obj("peek", Obj("spot", place.transform, s - 0.5f, 0).transform, 0, 1.5f);
            game.hidingPlaceTransforms[i] = place.transform;
        }
        // With w 0 the aim gets no collider, so a click hits whatever is under it.
        game.aimTransform = Sprite("aim", null, 0, 0, 0, 0, 5).transform;
        var squarrel = Seq<ObjectSequence>("squarrel", null, 0, -2, 0, 0, "look", "laugh", "laugh2", "face3", "hurt", "hurt2");
        // The faces were made with w 0, so this box on the sequence object is what a click hits.
        squarrel.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        game.squarrelSequence = squarrel;
        game.squarrelSpriteRenderer = squarrel.gameObject.AddComponent<SpriteRenderer>();
        game.squarrelEyes = Sprite("eyes", squarrel.children[0].transform, 0, 0.2f, 0).GetComponent<SpriteRenderer>();
        game.coloredSpotsSequence = Seq<ObjectSequence>("colours", null, 0, 4.5f, 0, 0, "red", "yellow", "blue");
        game.coloredSpotsPrefab = Engine.Prefab(Seq<ObjectSequence>("paint", null, 0, 0, 0, 0, "red", "yellow", "blue"));
    }
}
