// Stand-in for DOTween (DG.Tweening): tweens and sequences run once a frame by the engine stand-in's
// player loop, with delay, ease, loops, scaled or unscaled time, callbacks, Kill/DOKill and DOTween.To.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }

    /// <summary>
    /// Only these standard curves are defined here, without DOTween's Flash eases, and SetEase
    /// takes no overshoot, amplitude or period, so Back and Elastic always use the fixed shapes in
    /// Easing.
    /// </summary>
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InBack, OutBack, InOutBack, InElastic, OutElastic, InOutElastic, InBounce, OutBounce, InOutBounce
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            PlayerLoop.FrameUpdate += Update;
            PlayerLoop.Cleared += () => { KillAll(); tweens.Clear(); };
        }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && !t.nested) t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active || t.nested);
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, f) => a + (b - a) * f);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Tweener.Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * (double)f));

        public static int KillAll(bool complete = false)
        {
            Tween[] live = tweens.Where(t => t.active && !t.nested).ToArray();
            foreach (Tween t in live) t.Kill(complete);
            return live.Length;
        }

        internal static int Kill(object target, bool complete)
        {
            Tween[] hit = tweens.Where(t => t.active && !t.nested && ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween t in hit) t.Kill(complete);
            return hit.Length;
        }
    }

    /// <summary>A tween's own timeline: delay, then its loops of `duration` each.</summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, nested, started, completed, active = true;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal float Span => delay + duration * Math.Max(loops, 1);

        protected bool Back(int l) => loopType == LoopType.Yoyo && l % 2 == 1;

        internal virtual bool TargetGone() => target is Object o && !o;

        protected virtual void Begin() { }

        protected virtual void NewLoop(int from, int to) { }

        /// <summary>Shows the state at time t (0..duration) of loop l.</summary>
        protected abstract void Render(float t, int l, bool back);

        internal void Step(float dt)
        {
            try
            {
                if (TargetGone()) { active = false; return; }
                elapsed += dt * timeScale;
                Goto(elapsed);
                if (completed) active = false;
            }
            catch (Exception e)
            {
                active = false;
                Debug.LogException(e);
            }
        }

        internal void Goto(float t)
        {
            if (t < delay && !started) return;
            if (!started) { started = true; Begin(); onStart?.Invoke(); }
            float p = Math.Max(t - delay, 0);
            bool end = loops > 0 && p >= duration * loops;
            int l = end ? loops - 1 : duration > 0 ? (int)(p / duration) : 0;
            if (l != loop) { NewLoop(loop, l); loop = l; }
            float lt = end ? duration : p - l * duration;
            Render(Back(l) ? duration - lt : lt, l, Back(l));
            onUpdate?.Invoke();
            if (end && !completed) { completed = true; onComplete?.Invoke(); }
        }

        internal void Rewind()
        {
            completed = false;
            loop = 0;
            Render(0, 0, false);
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && loops > 0 && !completed) Goto(Span);
            active = false;
        }

        public bool IsPlaying() => active && !completed;
    }

    public class Tweener : Tween
    {
        Func<Action<float>> setup;
        Action<float> apply;

        internal static Tweener Make(object target, float duration, Func<Action<float>> setup)
            => DOTween.Add(new Tweener { target = target, duration = duration, setup = setup });

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
            => Make(target, duration, () => { T s = get(); return f => set(lerp(s, end, f)); });

        // Start values are read here, when the delay is over.
        protected override void Begin() => apply = setup();

        protected override void Render(float t, int l, bool back)
        {
            float f = duration > 0 ? Easing.Evaluate(ease, t / duration) : back ? 0 : 1;
            apply(loopType == LoopType.Incremental ? f + l : f);
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }

        readonly List<Item> items = new List<Item>();
        Item[] order;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            items.Add(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.Span);
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override bool TargetGone() => items.Any(i => i.tween != null && i.tween.TargetGone());

        protected override void Begin() => order = items.OrderBy(i => i.at).ToArray();

        protected override void Render(float t, int l, bool back)
            => Drive(duration > 0 ? Easing.Evaluate(ease, t / duration) * duration : t, back);

        // Each pass (loop) brings every item up to time t once, in time order (reversed going back).
        void Drive(float t, bool back)
        {
            foreach (Item i in back ? order.Reverse() : order)
            {
                float span = i.tween?.Span ?? 0, local = t - i.at;
                if (i.done || (back ? local > span : local < 0)) continue;
                i.done = back ? local <= 0 : local >= span;
                if (i.callback != null) i.callback();
                else i.tween.Goto(Math.Min(Math.Max(local, 0), span));
            }
        }

        protected override void NewLoop(int from, int to)
        {
            Drive(Back(from) ? 0 : duration, Back(from));
            foreach (Item i in order) i.done = false;
            if (loopType != LoopType.Yoyo)
                foreach (Item i in order.Reverse()) if (i.tween != null && i.tween.started) i.tween.Rewind();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        /// <summary>True runs the tween on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    static class Easing
    {
        internal static float Evaluate(Ease e, float t)
        {
            if (e == Ease.Linear) return t;
            int family = ((int)e - 1) / 3, kind = ((int)e - 1) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        // The "In" curve of each family (Sine, Quad, Cubic, Quart, Quint, Expo, Back, Elastic, Bounce).
        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return t * t * (2.70158f * t - 1.70158f);
                case 7: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return 1 - OutBounce(1 - t);
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        static float OutBounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1 / d) return k * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }
}
