using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Four ClickableAnimals: child 0 the big kinds, child 1 the small ones (a small animal's child 0 is empty);
    // each kind is a sequence of its gray and coloured picture. Four kinds a size: the two rounds draw fresh ones.
    public static void AnimalYardGame()
    {
        var game = Game<global::AnimalYardGame>();
        string[] big = { "cow", "horse", "pig", "sheep" }, small = { "hen", "duck", "cat", "rabbit" };
        game.gameClips = Clips("good", "bad");
        game.animalClips = Clips(big.Concat(small).ToArray());
        game.starsFX = Fx("stars");
        game.relistenButton = Sprite("relistenButton", null, 8, 4);
        game.toAsk = 2;
        ClickableAnimal Animal(string name, float x, string[] kinds)
        {
            var animal = Obj(name, null, x, 0);
            if (kinds == small) Obj("big", animal.transform);
            var sizes = Obj(kinds == big ? "big" : "small", animal.transform);
            foreach (var kind in kinds) Seq(kind, sizes.transform, 0, 0, "gray", "colour");
            sizes.AddComponent<ObjectSequence>().setCurrentChildIndex(0);
            var clickable = animal.AddComponent<ClickableAnimal>();
            clickable.setCurrentChildIndex(kinds == big ? 0 : 1);
            return clickable;
        }
        game.bigYardAnimals = new[] { Animal("bigAnimal1", -6, big), Animal("bigAnimal2", -2, big) };
        game.smallYardAnimals = new[] { Animal("smallAnimal1", 2, small), Animal("smallAnimal2", 6, small) };
    }
}
