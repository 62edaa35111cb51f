// Stand-in for DOTween (DG.Tweening): tweens stepped by the engine's Time.deltaTime, with the calls and eases src/ uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    // Unset (a serialized field left alone) is the default ease, OutQuad, as in DOTween.
    public enum Ease { Unset, Linear, InQuad, OutQuad, OutBack, InOutExpo }

    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    // One value (a Vector3; float tweens use x) read by a getter, written by a setter, moved by an eased 0..1 fraction.
    public class Tween
    {
        static DOTweenRunner runner;

        internal Object target;
        internal float duration, elapsed, delay;
        internal int loops = 1, loopsDone;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool active = true, playing = true, backwards, started, isFloat, snapping;
        internal Vector3 start, end;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Func<Vector3, Vector3, float, Vector3> valueAt = (s, e, f) => s + (e - s) * f;

        internal Tween(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            this.target = target;
            this.duration = duration;
            this.get = get;
            this.set = set;
            this.end = end;
            if (runner == null)
            {
                // First tween, or the scene was reset: a new runner; the old tweens are dropped.
                if ((object)runner != null)
                {
                    runner.tweens.ForEach(t => t.active = false);
                }
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            runner.tweens.Add(this);
        }

        internal void Step(float dt)
        {
            if (active && target == null)
            {
                Kill();
            }
            if (!active || !playing)
            {
                return;
            }
            if (!backwards && delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                {
                    return;
                }
                dt = -delay;
                delay = 0;
            }
            Begin();
            elapsed += backwards ? -dt : dt;
            if (backwards && elapsed <= 0)
            {
                elapsed = 0;
                playing = false;
            }
            else if (!backwards && elapsed + 1e-4f >= duration)
            {
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    Finish();
                    return;
                }
                elapsed = duration > 0 ? elapsed % duration : 0;
            }
            Apply(duration > 0 ? elapsed / duration : 0);
        }

        void Begin()
        {
            if (!started)
            {
                started = true;
                start = get();
            }
        }

        void Apply(float t)
        {
            Vector3 v = valueAt(start, end, Eased(t));
            set(snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
        }

        void Finish()
        {
            Apply(1);
            active = false;
            onComplete?.Invoke();
        }

        float Eased(float t) => ease switch
        {
            Ease.Linear => t,
            Ease.InQuad => t * t,
            Ease.OutBack => (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1,
            Ease.InOutExpo => t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1 - (float)Math.Pow(2, 10 - 20 * t) / 2,
            _ => t * (2 - t)
        };

        internal void SetFrom(Vector3 value)
        {
            started = true;
            start = value;
            set(value);
        }

        public bool IsActive() => active;

        public bool IsPlaying() => active && playing;

        public void PlayForward()
        {
            backwards = false;
            playing = true;
        }

        public void PlayBackwards()
        {
            backwards = true;
            playing = true;
        }

        // Jumps to the end and calls OnComplete.
        public void Complete()
        {
            if (active && target == null)
            {
                Kill();
            }
            if (active)
            {
                Begin();
                Finish();
            }
        }

        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Complete();
            }
            active = false;
        }

        // `yield return tween.WaitForCompletion();` waits until the tween has finished or was killed.
        public CustomYieldInstruction WaitForCompletion() => new WaitWhileActive { tween = this };

        class WaitWhileActive : CustomYieldInstruction
        {
            internal Tween tween;

            public override bool keepWaiting => tween.active;
        }

        internal static int KillTarget(Object target, bool complete)
        {
            List<Tween> hit = runner == null ? new List<Tween>() : runner.tweens.FindAll(t => t.active && (object)t.target == target);
            hit.ForEach(t => t.Kill(complete));
            return hit.Count;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
            : base(target, duration, get, set, end)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // Each loop restarts from the start; -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        // Sets the value given at once and tweens from it to the end value.
        public static T From<T>(this T t, Vector3 fromValue) where T : Tween
        {
            t.SetFrom(fromValue);
            return t;
        }

        public static T From<T>(this T t, float fromValue) where T : Tween
        {
            t.SetFrom(new Vector3(fromValue, t.isFloat ? 0 : fromValue, t.isFloat ? 0 : fromValue));
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // A float tween of x (axis 0) or y (axis 1) of a vector, leaving the other axes to other tweens.
        static Tweener Axis(Object target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float end)
        {
            Tweener tw = new Tweener(target, duration, () => new Vector3(axis == 0 ? get().x : get().y, 0, 0),
                v => set(axis == 0 ? new Vector3(v.x, get().y, get().z) : new Vector3(get().x, v.x, get().z)), new Vector3(end, 0, 0));
            tw.isFloat = true;
            return tw;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () => t.position, v => t.position = v, endValue);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => Axis(t, duration, () => t.position, v => t.position = v, 0, endValue);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => Axis(t, duration, () => t.position, v => t.position = v, 1, endValue);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Axis(t, duration, () => t.localPosition, v => t.localPosition = v, 1, endValue);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () => t.localScale, v => t.localScale = v, endValue);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => Axis(t, duration, () => t.localScale, v => t.localScale = v, 0, endValue);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
            => Axis(r, duration, () => new Vector3(r.color.a, 0, 0), v => r.color = new Color(r.color.r, r.color.g, r.color.b, v.x), 0, endValue);

        // Fast turns the shortest way to the target angles; FastBeyond360 goes to them as given, past 360.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tw = new Tweener(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue);
            if (mode == RotateMode.Fast)
            {
                tw.valueAt = (s, e, f) => s + new Vector3(Turn(s.x, e.x), Turn(s.y, e.y), Turn(s.z, e.z)) * f;
            }
            return tw;
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : (d < -180 ? d + 360 : d);
        }

        /// <summary>
        /// Returns a single Tweener whose value function adds the arcs to the straight move, unlike
        /// DOTween, where DOJump returns a Sequence.
        /// </summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(new Tweener(t, duration, () => t.position, v => t.position = v, endValue), jumpPower, numJumps, snapping);

        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(new Tweener(t, duration, () => t.localPosition, v => t.localPosition = v, endValue), jumpPower, numJumps, snapping);

        // Goes to the end with numJumps parabolic arcs of height jumpPower on y.
        static Tweener Jump(Tweener tw, float jumpPower, int numJumps, bool snapping)
        {
            tw.snapping = snapping;
            tw.valueAt = (s, e, f) =>
            {
                float c = Mathf.Clamp01(f) * Math.Max(1, numJumps);
                float k = c - (float)Math.Floor(c);
                return s + (e - s) * f + new Vector3(0, 4 * jumpPower * k * (1 - k), 0);
            };
            return tw;
        }

        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
            => t.DOShakePosition(duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);

        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Tweener tw = Shake(new Tweener(t, duration, () => t.position, v => t.position = v, Vector3.zero), strength, vibrato, fadeOut);
            tw.snapping = snapping;
            return tw;
        }

        // Shakes the rotation about z, the only rotation the games use.
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
            => Shake(new Tweener(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, Vector3.zero), new Vector3(0, 0, strength), vibrato, fadeOut);

        // Random offsets around the start (vibrato a second, drawn now), back at the start at the end.
        static Tweener Shake(Tweener tw, Vector3 strength, int vibrato, bool fadeOut)
        {
            // No randomness value reaches Shake, so both shake shortcuts ignore that argument. In
            // DOTween it sets how far each shake's direction may turn from the last one, and 0
            // keeps every shake on one line.
            int n = Math.Max(2, (int)(vibrato * tw.duration));
            Vector3[] offsets = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float fade = fadeOut ? 1 - (float)i / n : 1;
                offsets[i] = new Vector3(strength.x * Random.Range(-1f, 1f), strength.y * Random.Range(-1f, 1f),
                    strength.z * Random.Range(-1f, 1f)) * fade;
            }
            tw.valueAt = (s, e, f) =>
            {
                float p = Mathf.Clamp01(f) * n;
                int i = Math.Min((int)p, n - 1);
                return s + offsets[i] + (offsets[i + 1] - offsets[i]) * (p - i);
            };
            return tw;
        }

        // Kills every tween whose target is this component, completing them first if asked.
        public static int DOKill(this Component target, bool complete = false) => Tween.KillTarget(target, complete);
    }

    // The hidden "[DOTween]" object's component: steps every live tween by the engine's Time.deltaTime.
    internal class DOTweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Step(Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
