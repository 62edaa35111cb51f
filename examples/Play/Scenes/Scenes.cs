// The host's part: each public method of Scenes builds one game's minimal scene in code (no .unity or .prefab files),
// with the objects that the game's public fields name. These are the builders that the scenes share.
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>An object with a sprite and, for a click to find it, a box collider of w by h.</summary>
    static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0, float w = 1, float h = 1, int order = 0)
    {
        var g = Obj(name, parent, x, y);
        g.AddComponent<SpriteRenderer>().sortingOrder = order;
        if (w > 0) g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return g;
    }

    /// <summary>An ObjectSequence (or a subclass) whose children are sprites named as given; the first is current.</summary>
    static T Seq<T>(string name, Transform parent, float x, float y, float w, float h, params string[] children) where T : ObjectSequence
    {
        var s = Obj(name, parent, x, y).AddComponent<T>();
        foreach (var child in children) Sprite(child, s.transform, 0, 0, w, h);
        s.setCurrentChildIndex(0);
        return s;
    }

    static ObjectSequence Seq(string name, Transform parent, float x, float y, params string[] children) =>
        Seq<ObjectSequence>(name, parent, x, y, 1, 1, children);

    static ParticleSystemCleaner Fx(string name, float duration = 1f)
    {
        var fx = Obj(name).AddComponent<ParticleSystemCleaner>();
        fx.duration = duration;
        return Engine.Prefab(fx);
    }

    static AudioClip[] Clips(params string[] names) => System.Array.ConvertAll(names, n => new AudioClip(n, 1f));

    static T Game<T>() where T : Component => Obj(typeof(T).Name).AddComponent<T>();
}
