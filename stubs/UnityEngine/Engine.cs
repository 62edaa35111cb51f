// Stand-in for the Unity engine (UnityEngine): the host's side of it. The scene (every GameObject made while it is
// loading), the lifecycle (Awake and OnEnable for the whole scene before any Start), the frame loop on the engine's
// own clock (Start, FixedUpdate and 2D physics, Update, invokes, coroutines, LateUpdate, end of frame, deferred
// Destroy) and the prefabs, kept out of the scene until instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static bool loaded;
        public static int frame { get; private set; }

        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float due;
            public readonly float repeat;
            public Invocation(MonoBehaviour owner, string method, float due, float repeat)
            {
                this.owner = owner; this.method = method; this.due = due; this.repeat = repeat;
            }
        }

        /// <summary>The objects of the scene, active or not, in the order they were made.</summary>
        public static List<GameObject> SceneObjects => objects.Where(g => !g.destroyed && g.inScene).ToList();

        internal static void Register(GameObject g) => objects.Add(g);

        /// <summary>An empty scene with its main camera, the clock at 0 and Random seeded; it loads on the first Step.</summary>
        public static void Reset(int seed = 0)
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            loaded = false;
            frame = 0;
            Time.time = 0;
            Time.deltaTime = FrameTime;
            Random.InitState(seed);
            Input.mousePosition = Vector3.zero;
            Input.SetMouseButton(false);
            Input.NextFrame();
            Physics2D.touching.Clear();
            Cursor.current = null;
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);
        }

        /// <summary>Takes obj's object and its hierarchy out of the scene: an asset, reached only through Instantiate.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var g = GameObjectOf(obj);
            g.transform.SetParent(null);
            g.asset = true;
            return obj;
        }

        static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static void Awaken(Behaviour b)
        {
            if (!loaded || b.awoken || b.destroyed || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Messages.Send(b, "Awake");
            if (b.enabled && !b.destroyed) Messages.Send(b, "OnEnable");
        }

        // g has just become active: Awake what never woke, OnEnable what wakes again.
        internal static void Wake(GameObject g)
        {
            if (!loaded || !g.inScene || !g.activeInHierarchy) return;
            foreach (var b in g.GetComponentsInChildren<Behaviour>())
            {
                if (!b.awoken) Awaken(b);
                else if (b.enabled && b.gameObject.activeInHierarchy) Messages.Send(b, "OnEnable");
            }
        }

        internal static void StopCoroutinesUnder(GameObject g) =>
            coroutines.ForEach(c => { if (c.owner.transform.root == g.transform.root && !c.owner.gameObject.activeInHierarchy) c.done = true; });

        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoaded = loaded;
            loaded = false;
            GameObject CloneTree(GameObject g, Transform parent)
            {
                var c = new GameObject(g.name) { tag = g.tag, active = g.active };
                map[g] = c;
                map[g.transform] = c.transform;
                c.transform.SetParent(parent, false);
                c.transform.localPosition = g.transform.localPosition;
                c.transform.localRotation = g.transform.localRotation;
                c.transform.localScale = g.transform.localScale;
                foreach (var comp in g.components.Skip(1).Where(k => !k.destroyed))
                {
                    var k = (Component)Activator.CreateInstance(comp.GetType(), true);
                    k.gameObject = c;
                    c.components.Add(k);
                    map[comp] = k;
                }
                foreach (var child in g.transform.children) CloneTree(child.gameObject, c.transform);
                return c;
            }
            var src = GameObjectOf(original);
            var root = CloneTree(src, null);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            root.transform.localScale = src.transform.lossyScale;
            foreach (var pair in map.Where(p => !(p.Key is GameObject) && !(p.Key is Transform)).ToList())
                Serializer.CopyFields(pair.Key, pair.Value, map);
            place?.Invoke(root.transform);
            loaded = wasLoaded;
            Wake(root);
            return (T)map[original];
        }

        static List<Behaviour> Live() => SceneObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        static void SendAll(List<Behaviour> behaviours, string message)
        {
            foreach (var b in behaviours)
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Send(b, message);
        }

        /// <summary>One frame of FrameTime seconds. The first one loads the scene.</summary>
        public static void Step()
        {
            if (!loaded)
            {
                loaded = true;
                foreach (var g in SceneObjects.Where(g => g.transform.parent == null)) Wake(g);
            }
            else
            {
                frame++;
                Time.time = (float)(frame * (double)FrameTime);
            }
            Time.deltaTime = FrameTime;
            Input.NextFrame();
            foreach (var b in Live())
                if (b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            // FixedUpdate and the physics step run exactly once each frame, with deltaTime fixed
            // at FrameTime. In Unity, frame times vary and FixedUpdate can run zero or several
            // times in a frame.
            SendAll(Live(), "FixedUpdate");
            Physics2D.Step(FrameTime);
            SendAll(Live(), "Update");
            foreach (var i in invokes.ToList())
            {
                if (i.due > Time.time + 1e-4f || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                if (i.owner) Messages.Send(i.owner, i.method);
                else invokes.Remove(i);
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && Ready(c)) Advance(c);
            SendAll(Live(), "LateUpdate");
            foreach (var c in coroutines.ToList())
                if (!c.done && c.waiting is WaitForEndOfFrame) Advance(c);
            foreach (var o in toDestroy.ToList()) Remove(o);
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs frames until the clock has moved on by seconds.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Step();
        }

        /// <summary>
        /// Removing an object here sends no OnDisable or OnDestroy to its behaviours, unlike Unity.
        /// A Transform passed on its own is left in place with no message, where Unity logs an
        /// error and keeps it.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.transform.SetParent(null, false);
                foreach (var t in g.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case WaitForSeconds _: return Time.time >= c.until - 1e-4f;
                case Coroutine other: return other.done;
                case WaitForEndOfFrame _: return false;
                default: return frame > c.afterFrame;
            }
        }

        // Runs a coroutine up to its next yield; nested enumerators (a tween's WaitForCompletion) run inside it.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    return;
                }
                var top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                c.waiting = top.Current;
                c.afterFrame = frame;
                if (top.Current is WaitForSeconds w) c.until = Time.time + w.seconds;
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                return;
            }
        }
    }
}
