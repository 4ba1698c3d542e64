// Stand-in for the DOTween library (DG.Tweening), which no registry here serves. It tweens for
// real on the engine stand-in's transforms, colours and volumes: each tween advances every frame
// with scaled time, after its delay, through its ease and loops, and dies with its target.
// Only the members that the game's scripts call are written.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, InCubic, OutCubic, OutCirc, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        /// <summary>
        /// A new tween eases linearly in this stub until SetEase is called, whereas DOTween starts
        /// tweeners on its default ease, OutQuad, unless that default is changed.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool begun, killed;

        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal virtual bool TargetDead()
        {
            return target is UnityEngine.Object o && !o;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = 1 - t; return 1 - u * u * u; }
                case Ease.OutCirc: { float u = t - 1; return (float)Math.Sqrt(1 - u * u); }
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return t;
            }
        }

        /// <summary>Places the tween at p seconds after its delay; true once it has ended.</summary>
        internal bool Seek(float p)
        {
            if (!begun) { begun = true; Begin(); }
            int loop = duration <= 0 ? 0 : (int)(p / duration);
            bool end = duration <= 0 || (loops >= 0 && loop >= loops);
            if (end) loop = Math.Max(0, (duration <= 0 ? 1 : loops) - 1);
            float t = end ? 1 : (p - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(Evaluate(ease, t));
            return end;
        }

        internal void Finish()
        {
            killed = true;
            onComplete?.Invoke();
        }

        internal void Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            if (Seek(elapsed - delay)) Finish();
        }
    }

    public sealed class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        internal override void Begin() { begin?.Invoke(); }
        internal override void Apply(float t) { apply(t); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();

        internal override void Begin()
        {
            foreach (var item in items) { item.begun = true; item.Begin(); }
        }

        internal override void Apply(float t)
        {
            float at = t * duration, offset = 0;
            foreach (var item in items)
            {
                float p = at - offset - item.delay;
                if (p >= 0) item.Seek(Math.Min(p, item.duration * Math.Max(item.loops, 1)));
                offset += item.delay + item.duration * Math.Max(item.loops, 1);
            }
        }

        internal override bool TargetDead()
        {
            foreach (var item in items)
                if (item.TargetDead()) return true;
            return false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!runner)
            {
                active.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            active.Add(tween);
            return tween;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in active.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete) { t.Seek(t.duration * Math.Max(t.loops, 1)); t.Finish(); }
                t.killed = true;
            }
            return n;
        }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetDead()) { t.killed = true; continue; }
                t.Advance(dt);
            }
            active.RemoveAll(t => t.killed);
        }
    }

    /// <summary>Runs the tweens once a frame, as a behaviour of the engine's loop.</summary>
    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.active.Remove(t);
            s.items.Add(t);
            s.duration += t.delay + t.duration * Math.Max(t.loops, 1);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> at)
        {
            var start = default(T);
            var tw = new Tweener { target = target, duration = duration };
            tw.begin = () => start = get();
            tw.apply = t => set(at(start, t));
            return DOTween.Add(tw);
        }

        static Tweener ToVector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return To(target, duration, get, set, (s, t) => Vector3.LerpUnclamped(s, end, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return ToVector(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return ToVector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.y,
                y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, (s, t) => s + (endValue - s) * t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return ToVector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        /// <summary>LocalAxisAdd: turns by endValue on top of the rotation at the start.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, (s, t) => s + endValue * t);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return target.DOShakeScale(duration, Vector3.one * strength, vibrato, randomness, fadeOut);
        }

        /// <summary>
        /// Jumps the scale by up to strength in a new random direction vibrato times a second,
        /// fading towards the start scale, where it ends.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // The randomness argument is never read here: each step takes a fresh random offset on
            // every axis. In DOTween, randomness limits how far each new shake direction may turn
            // from the last one.
            int steps = Math.Max(1, (int)Math.Round(vibrato * duration));
            var offsets = new Vector3[steps];
            for (int i = 0; i < steps; i++)
                offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f));
            return To(target, duration, () => target.localScale, v => target.localScale = v,
                (s, t) => t >= 1 ? s : s + offsets[Math.Min(steps - 1, (int)(t * steps))] * (fadeOut ? 1 - t : 1));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c, (s, t) => Color.LerpUnclamped(s, endValue, t));
        }

        static Tweener Fade(object target, float duration, Func<Color> get, Action<Color> set, float endValue)
        {
            return To(target, duration, () => get().a, a => { var c = get(); c.a = a; set(c); }, (s, t) => s + (endValue - s) * t);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => target.volume, v => target.volume = v, (s, t) => s + (endValue - s) * t);
        }

        /// <summary>Kills the tweens started on this target; with complete, they jump to their end first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Named by a script's using directive only; the tweens above need no plug-ins.</summary>
    public static class PluginsNamespace { }
}
