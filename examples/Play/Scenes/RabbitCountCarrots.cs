/*
 * Builds the RabbitCountCarrots scene: a rabbit head with three faces, a relisten button, three
 * carrot clips, and three baskets, each an ObjectSequence over its own carrots that starts on
 * child 0.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Three baskets; each basket's direct children are its three carrots (current child k: k + 1 carrots shown).
    public static void RabbitCountCarrots()
    {
        var game = Game<global::RabbitCountCarrots>();
        game.gameClips = Clips("good", "bad", "jump");
        game.carrotClips = Clips("carrots1", "carrots2", "carrots3");
        game.starsFX = Fx("stars");
        game.rabbitHead = Seq<ObjectSequence>("rabbitHead", null, 0, 3, 0, 0, "head", "mouthOpen", "sad");
        game.relistenButton = Sprite("relistenButton", null, 8, 4);
        game.baskets = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            var basket = Sprite("basket" + (i + 1), null, -5 + 5 * i, -2, 3, 2);
            // Carrots sit at x = -1, 0 and 1, drawn at order 1 over the basket, with no collider
            // of their own (width 0).
            for (int k = 0; k < 3; k++) Sprite("carrot", basket.transform, k - 1, 0.5f, 0, 0, 1);
            game.baskets[i] = basket.AddComponent<ObjectSequence>();
            game.baskets[i].setCurrentChildIndex(0);
        }
    }
}
