// Stand-in for DOTween (DG.Tweening): tweens and sequences that move their values each engine
// frame, with delay, ease, From, auto-kill, kill, pause, restart and OnComplete. Only the calls the
// game makes; written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal bool playing = true, autoKill = true, completed;
        /// <summary>
        /// Left unset this is Linear, the enum's first value, whereas DOTween's default ease is
        /// OutQuad.
        /// </summary>
        internal Ease ease;
        internal TweenCallback onComplete;
        internal Tween owner;
        internal float Length => delay + duration;

        internal Tween() { DOTween.active.Add(this); }

        /// <summary>Puts the values where they are at this many seconds from the start.</summary>
        internal abstract void Goto(float time);

        internal void Tick(float dt)
        {
            if (!playing || completed) return;
            elapsed += dt;
            Goto(elapsed);
            if (elapsed < Length) return;
            completed = true;
            onComplete?.Invoke();
            if (autoKill) DOTween.active.Remove(this);
        }

        internal float Eased(float t)
        {
            t = Mathf.Clamp01(t);
            if (ease != Ease.OutBack) return t;
            const float c1 = 1.70158f, c3 = c1 + 1;
            return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
        }

        public void Pause() => playing = false;
        public void Restart()
        {
            elapsed = 0;
            completed = false;
            playing = true;
            if (!DOTween.active.Contains(this) && owner == null) DOTween.active.Add(this);
            Goto(0);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<float, bool> apply;
        internal Tweener(Object target, Func<float, bool> apply, float duration) { this.apply = t => target && apply(t); this.duration = duration; }
        internal override void Goto(float time)
        {
            if (time < delay) return;
            if (!apply(Eased(duration <= 0 ? 1 : (time - delay) / duration))) DOTween.active.Remove(this);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            tween.owner = this;
            tween.playing = true;
            tween.delay += duration;
            duration += tween.duration + tween.delay - duration;
            parts.Add(tween);
            return this;
        }
        internal override void Goto(float time)
        {
            foreach (var part in parts) if (time >= part.delay) part.Goto(Math.Min(time, part.Length));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTween() { Engine.lateTick += dt => { foreach (var t in active.ToList()) t.Tick(dt); }; }
        public static Sequence Sequence() => new Sequence();

        internal static Tweener To(Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float? start = null;
            return new Tweener(target, t =>
            {
                start ??= get();
                set(start.Value + (end - start.Value) * t);
                return true;
            }, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Drops the tween from the engine's frames; a null tween is ignored.</summary>
        public static void Kill(this Tween t) { if (t != null) DOTween.active.Remove(t); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float end, float duration) => target.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOScale(this Transform target, Vector3 end, float duration)
            => new ScaleTweener(target, end, duration);

        /// <summary>Shakes the rotation by a fading random amount and puts it back at the end.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            // The randomness argument is ignored here. The angle swings along strength on a sine
            // with vibrato half-waves, where DOTween shakes in random directions.
            Vector3? origin = null;
            return new Tweener(target, t =>
            {
                origin ??= target.localEulerAngles;
                target.localEulerAngles = t >= 1 ? origin.Value : origin.Value + strength * (float)Math.Sin(t * vibrato * Math.PI) * (fadeOut ? 1 - t : 1);
                return true;
            }, duration);
        }

        /// <summary>DOScale with From(): jumps to the given value now and runs back to the current one.</summary>
        public static Tweener From(this Tweener tween)
        {
            ((ScaleTweener)tween).from = true;
            // Only scale tweens take From in this stub. Any other tweener fails the cast just
            // above with an InvalidCastException, while DOTween's From works on every tweener.
            tween.Goto(0);
            return tween;
        }
    }

    internal sealed class ScaleTweener : Tweener
    {
        readonly Transform target;
        Vector3 end;
        Vector3? start;
        internal bool from;
        internal ScaleTweener(Transform target, Vector3 end, float duration) : base(target, null, duration) { this.target = target; this.end = end; }
        internal override void Goto(float time)
        {
            if (!target) { DOTween.active.Remove(this); return; }
            if (start == null)
            {
                start = target.localScale;
                if (from) (start, end) = (end, start.Value);
            }
            if (time < delay && !from) return;
            float t = Eased(duration <= 0 ? 1 : (time - delay) / duration);
            target.localScale = start.Value + (end - start.Value) * t;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);
    }
}
