// Stand-in for the Unity engine (UnityEngine): time, input, camera, log, and the components the games keep as data
// (sprites, animators, audio clips, the cursor). No rendering and no audio device.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The host moves the mouse (screen pixels) and holds or lifts the button; a press or release counts for one frame.
    public static class Input
    {
        static bool held, wasHeld, down, up;
        public static Vector3 mousePosition { get; set; }
        public static void SetMouseButton(bool pressed) => held = pressed;
        internal static void NextFrame()
        {
            down = held && !wasHeld;
            up = !held && wasHeld;
            wasHeld = held;
        }
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    // An orthographic camera: 100 screen pixels a world unit, the screen's centre at the camera's position.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5.4f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        float unit => Screen.height / (2 * orthographicSize);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) / unit, transform.position.y + (p.y - Screen.height / 2f) / unit, transform.position.z + p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) * unit + Screen.width / 2f, (p.y - transform.position.y) * unit + Screen.height / 2f, p.z - transform.position.z);
    }

    public class Renderer : Component
    {
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    // Records the state it was told to play; every state is stateLength seconds long.
    public class Animator : Behaviour
    {
        [field: SerializeField] public string state { get; private set; }
        public float stateLength = 1f;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { length = stateLength };
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D current { get; internal set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => current = texture;
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
