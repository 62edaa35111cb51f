// Stand-in for the maker's EduUtils framework: the fade screen, a black full-screen sprite faded on engine time.
using UnityEngine;

namespace EduUtils.Visual.FadeScreen
{
    public enum FadeState
    {
        INVISIBLE,
        VISIBLE
    }

    public class FadeScreen : MonoBehaviour
    {
        public delegate void FadeEventDelegate(FadeScreen target, FadeState state);

        public event FadeEventDelegate FadeEvent;

        private enum Phase
        {
            Idle,
            Darkening,
            Holding,
            Clearing
        }

        private SpriteRenderer screen;
        private Phase phase;
        private float fade, hold, elapsed, startAlpha;

        // A hidden object "[FadeScreen]", clear (INVISIBLE) or black; no event is raised.
        public static FadeScreen CreateFadeScreen(FadeState state, string sortingLayer)
        {
            var go = new GameObject("[FadeScreen]");
            go.transform.localScale = new Vector3(1000f, 1000f, 1f);
            var fader = go.AddComponent<FadeScreen>();
            fader.screen = go.AddComponent<SpriteRenderer>();
            fader.screen.sortingLayerName = sortingLayer;
            fader.screen.sortingOrder = short.MaxValue;
            fader.screen.color = new Color(0f, 0f, 0f, state == FadeState.VISIBLE ? 1f : 0f);
            return fader;
        }

        // Darkens over `fade` seconds, raises VISIBLE, holds `hold` seconds, clears over `fade` and raises INVISIBLE.
        public void FadeInOut(float fade, float hold)
        {
            this.fade = fade;
            this.hold = hold;
            startAlpha = screen.color.a;
            elapsed = 0f;
            phase = Phase.Darkening;
        }

        private void Update()
        {
            if (phase == Phase.Idle)
            {
                return;
            }
            elapsed += Time.deltaTime;
            bool over = elapsed + 1e-4f >= (phase == Phase.Holding ? hold : fade);
            float t = over ? 1f : elapsed / fade;
            if (phase == Phase.Darkening)
            {
                SetAlpha(Mathf.Lerp(startAlpha, 1f, t));
                if (over)
                {
                    Next(Phase.Holding, FadeState.VISIBLE);
                }
            }
            else if (phase == Phase.Clearing)
            {
                SetAlpha(1f - t);
                if (over)
                {
                    Next(Phase.Idle, FadeState.INVISIBLE);
                }
            }
            else if (over)
            {
                phase = Phase.Clearing;
                elapsed = 0f;
            }
        }

        private void Next(Phase next, FadeState state)
        {
            phase = next;
            elapsed = 0f;
            FadeEvent?.Invoke(this, state);
        }

        private void SetAlpha(float alpha)
        {
            var c = screen.color;
            c.a = alpha;
            screen.color = c;
        }
    }
}
