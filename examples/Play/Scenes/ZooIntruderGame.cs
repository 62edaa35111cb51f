/*
 * Builds the ZooIntruderGame scene: five slots from x = -6 to 6 and three rounds. Each slot is an
 * ObjectSequence whose child 0 is the intruder and child 1 the animal, starting on the intruder.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    // Five animals in a row; each holds an "intruder" sequence and an "animal" sequence of the same kinds.
    public static void ZooIntruderGame()
    {
        var game = Game<global::ZooIntruderGame>();
        game.gameClips = Clips("good", "bad");
        game.ParticleSystemCleaner = Fx("stars");
        game._rounds = 3;
        game.animals = new ObjectSequence[5];
        for (int i = 0; i < 5; i++)
        {
            var animal = Obj("animal" + (i + 1), null, -6 + 3 * i, 0);
            var intruder = Seq("intruder", animal.transform, 0, 0, "cow", "pig", "sheep");
            Seq("animal", animal.transform, 0, 0, "lion", "giraffe", "zebra");
            foreach (var kind in intruder.children)
                kind.AddComponent<FaceLook>().faceLook = i % 2 == 0 ? FaceLookEnum.LEFT : FaceLookEnum.RIGHT;
            game.animals[i] = animal.AddComponent<ObjectSequence>();
            game.animals[i].setCurrentChildIndex(0);
        }
    }
}
