// Stand-in for the DOTween plug-in (DG.Tweening; not its code): linear tweens driven by the host's frame loop, with
// delay, OnComplete and Kill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, delay, elapsed;
        internal Action<float> apply;
        internal Action begin;
        internal TweenCallback onComplete;
        internal object target;
        bool begun;
        public bool active { get; internal set; } = true;
        public bool playing { get; private set; } = true;

        public void Play() => playing = true;
        public void Pause() => playing = false;
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Finish();
            active = false;
        }

        internal void Step(float dt)
        {
            if (!playing || !active) return;
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            if (!begun) { begun = true; begin?.Invoke(); }
            elapsed += dt;
            // Progress is linear in this stub; DOTween eases with OutQuad by default.
            if (elapsed >= duration) Finish();
            else apply(elapsed / duration);
        }

        void Finish()
        {
            if (!begun) { begun = true; begin?.Invoke(); }
            apply(1);
            active = false;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        internal static Tweener Add(object target, float duration, Action begin, Action<float> apply)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            }
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void StepAll(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.target is UnityEngine.Object o && o == null) t.active = false;
                else t.Step(dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static int KillAll(bool complete = false)
        {
            int n = tweens.Count(t => t.active);
            foreach (Tween t in tweens.ToList()) t.Kill(complete);
            return n;
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.StepAll(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform t, float duration, Func<Vector3> from, Vector3 to, Action<Vector3> set)
        {
            Vector3 start = default;
            return DOTween.Add(t, duration, () => start = from(), p => set(Vector3.LerpUnclamped(start, to, p)));
        }

        /// <summary>
        /// snapping is ignored here and in the next three methods; DOTween rounds the values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 to, float duration, bool snapping = false) => Vector(t, duration, () => t.position, to, v => t.position = v);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false) => Vector(t, duration, () => t.localPosition, to, v => t.localPosition = v);
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false)
        {
            float start = 0;
            return DOTween.Add(t, duration, () => start = t.localPosition.x, p => { Vector3 v = t.localPosition; v.x = start + (to - start) * p; t.localPosition = v; });
        }
        public static Tweener DOLocalMoveY(this Transform t, float to, float duration, bool snapping = false)
        {
            float start = 0;
            return DOTween.Add(t, duration, () => start = t.localPosition.y, p => { Vector3 v = t.localPosition; v.y = start + (to - start) * p; t.localPosition = v; });
        }

        /// <summary>To the given angles, or by them with RotateMode.LocalAxisAdd.</summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = Quaternion.identity;
            return DOTween.Add(t, duration, () => start = mode == RotateMode.LocalAxisAdd ? t.localRotation : t.rotation, p =>
            {
                // Every mode but LocalAxisAdd slerps along the shortest path here; in DOTween
                // FastBeyond360 can turn past 360 degrees and WorldAxisAdd adds around world axes.
                if (mode == RotateMode.LocalAxisAdd) t.localRotation = start * Quaternion.Euler(to * p);
                else t.rotation = Quaternion.Slerp(start, Quaternion.Euler(to), p);
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float to, float duration)
        {
            float start = 0;
            return DOTween.Add(g, duration, () => start = g.alpha, p => g.alpha = start + (to - start) * p);
        }
    }
}
