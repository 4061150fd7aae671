// Stand-in for DOTween: a small tween replacement for the calls the project makes (not DOTween's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Waits its delay, then moves its value from where it is then to the end over the
    /// duration (eased by the curve when set, else linear), then calls OnComplete once.</summary>
    public class Tween
    {
        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        AnimationCurve ease;
        TweenCallback onComplete;
        internal bool dead;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(AnimationCurve curve) { ease = curve; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (dead) return;
            if (complete && target != null) Finish();
            dead = true;
        }

        internal void Step(float dt)
        {
            if (dead) return;
            if (target == null) { dead = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            // With no curve the value moves linearly, while DOTween's own default ease is OutQuad,
            // so unset eases give a different motion here.
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            if (t >= 1) { Finish(); return; }
            apply ??= begin();
            apply(ease != null ? ease.Evaluate(t) : t);
        }

        void Finish()
        {
            apply ??= begin();
            apply(ease != null ? ease.Evaluate(1) : 1);
            dead = true;
            onComplete?.Invoke();
        }
    }

    /// <summary>The hidden component that steps the tweens each frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(tween);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                try { t.Step(Time.deltaTime); }
                catch (Exception e) { t.dead = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.dead);
        }

        internal static void Kill(UnityEngine.Object target)
        {
            if (runner != null) foreach (var t in runner.tweens) if (t.target == target) t.Kill();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills every tween on the target.</summary>
        public static void DOKill(this Component target) => TweenRunner.Kill(target);

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Tween(t, duration, () => { var s = t.localScale; return v => t.localScale = Vector3.LerpUnclamped(s, endValue, v); });

        public static Tween DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            new Tween(t, duration, () => { var s = t.localPosition; return v => t.localPosition = Vector3.LerpUnclamped(s, endValue, v); });

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration) =>
            new Tween(t, duration, () =>
            {
                var s = t.localPosition.y;
                return v => { var p = t.localPosition; p.y = s + (endValue - s) * v; t.localPosition = p; };
            });

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration) =>
            new Tween(t, duration, () => { var s = t.position; return v => t.position = Vector3.LerpUnclamped(s, endValue, v); });

        public static Tween DOFade(this CanvasGroup g, float endValue, float duration) =>
            new Tween(g, duration, () => { var s = g.alpha; return v => g.alpha = s + (endValue - s) * v; });
    }
}
