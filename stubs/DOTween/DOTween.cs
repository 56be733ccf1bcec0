// Stand-in for DOTween (DG.Tweening): DOTween.To and the getter/setter delegates of DG.Tweening.Core.
using System;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens a float from the getter's value (read when the tween starts) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(null, duration,
                () => from = getter(),
                e => setter(from + (endValue - from) * e)));
        }

        /// <summary>Tweens an int (rounded at each step) from the getter's value to endValue.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return TweenManager.Add(new Tweener(null, duration,
                () => from = getter(),
                e => setter((int)Math.Round(from + (endValue - from) * (double)e))));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        /// <summary>loops -1 is infinite; 0 and 1 both mean play once.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started) t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started) t.loopType = loopType;
            return SetLoops(t, loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete = true it first jumps to its end and fires OnComplete.
        /// A null or already dead tween is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.CompleteNow();
            t.active = false;
        }

        /// <summary>Jumps to the end and fires OnComplete (not for infinite loops).</summary>
        public static void Complete(this Tween t)
        {
            if (t == null) return;
            t.CompleteNow();
        }

        /// <summary>True while the tween is alive (delay included) and not complete.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && !t.TargetGone;
        }
    }
}
