using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    public static void KangarooPhotoGame()
    {
        var game = Game<global::KangarooPhotoGame>();
        var clips = Clips("bad", "click");
        game.badFXClip = clips[0];
        game.clickFXClip = clips[1];
        game.photoSpot = Sprite("photoSpot", null, 0, 0, 0).transform;
        string[] kinds = { "kangaroo1", "kangaroo2" };
        // Three places; each holds one kangaroo of each kind (one shown). A kangaroo (a sequence of one look, "mic")
        // rises out of the ground: mic's body is what a click hits, its Head shows 0 smiling (photographed), 1 looking.
        game.kangaroo = new ObjectSequence[3];
        game.bigPhotos = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The places sit at x -5, 0 and 5, and y -1.
            var place = Obj("place" + (i + 1), null, -5 + 5 * i, -1).AddComponent<ObjectSequence>();
            foreach (var kind in kinds)
            {
                var roo = Obj(kind, place.transform).AddComponent<ObjectSequence>();
                var mic = Obj("mic", roo.transform).AddComponent<ObjectSequence>();
                var body = Sprite("body", mic.transform, 0, 0, 1.5f, 2);
                Seq("Head", body.transform, 0, 0.8f, "smile", "look");
                // Each sequence picks its child only after that child is built, so child 0 exists
                // when it is chosen.
                mic.setCurrentChildIndex(0);
                roo.setCurrentChildIndex(0);
                roo.gameObject.AddComponent<Kangaroo>();
            }
            // Each place starts by showing its first kind, "kangaroo1".
            place.setCurrentChildIndex(0);
            game.kangaroo[i] = place;
            // Each big photo spot stands 2.5 above its place, at the same x.
            game.bigPhotos[i] = Obj("bigPhoto" + (i + 1), null, -5 + 5 * i, 2.5f).transform;
        }
        // The photo: one look, then the kind of kangaroo.
        var photo = Obj("photo").AddComponent<ObjectSequence>();
        // The photo's children use the same order as each place's children, kinds[0] then
        // kinds[1].
        Seq("look", photo.transform, 0, 0, kinds);
        photo.setCurrentChildIndex(0);
        game.kanagarooPhotoPrefab = Engine.Prefab(photo);
        // toPhoto is set to 3, the same as the number of places.
        game.toPhoto = 3;
        game.smallPhotosTransform = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The small photo spots run from x 6 in steps of 1.2 (6, 7.2, 8.4) at y 4.5, each
            // scaled to 0.3.
            game.smallPhotosTransform[i] = Obj("strip" + (i + 1), null, 6 + 1.2f * i, 4.5f).transform;
            game.smallPhotosTransform[i].localScale = new Vector3(0.3f, 0.3f, 1);
        }
        game.simlationDuration = 3;
        game.photoVisibleTime = 2.5f;
    }
}
