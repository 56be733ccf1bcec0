// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    // Only the eases the scripts name, plus OutQuad (DOTween's default ease when none is set).
    public enum Ease { Linear, OutQuad, InBack, OutBack, InOutBack, OutBounce }

    /// <summary>A running tween: delay, loops, ease and callbacks; the value work is done by delegates.</summary>
    public abstract class Tween
    {
        internal readonly UnityEngine.Object target; // null for DOTween.To
        internal readonly float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal bool active = true;   // false once killed (or completed, which auto-kills)
        internal bool started;
        // Time is summed in double so that, e.g., 60 frames of 1/60 s complete a 1 s tween.
        internal double elapsedDelay;
        internal double elapsed;

        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tween(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal bool TargetGone { get { return (object)target != null && target == null; } }

        /// <summary>Advances by dt seconds (delay first, then the tween itself).</summary>
        internal void Advance(float dt)
        {
            if (!active) return;
            if (!started)
            {
                if (delay > 0f)
                {
                    elapsedDelay += dt;
                    if (elapsedDelay < delay - 1e-6) return;
                    dt = (float)Math.Max(0.0, elapsedDelay - delay);
                }
                if (!Start()) return;
            }
            elapsed += dt;
            Goto(elapsed);
        }

        /// <summary>Jumps to the end of the last loop and fires OnComplete (ignored for infinite loops, as DOTween does).</summary>
        internal void CompleteNow()
        {
            if (!active || loops < 0) return;
            if (TargetGone) { active = false; return; }
            if (!started && !Start()) return;
            elapsed = (double)duration * loops;
            Goto(elapsed);
        }

        private bool Start()
        {
            started = true;
            try { startup(); }
            catch (Exception e) { Fail(e); return false; }
            return true;
        }

        private void Goto(double time)
        {
            const double Epsilon = 1e-6;
            bool done;
            int completedLoops;
            double pos;
            if (duration <= 0f)
            {
                done = loops >= 0;
                completedLoops = Math.Max(loops, 1);
                pos = 0f;
            }
            else if (loops >= 0 && time >= (double)duration * loops - Epsilon)
            {
                done = true;
                completedLoops = loops;
                pos = duration;
            }
            else
            {
                done = false;
                completedLoops = (int)(time / duration);
                pos = time - (double)completedLoops * duration;
            }
            float t = duration <= 0f ? 1f : (float)(pos / duration);
            // A Yoyo loop with an odd index plays the same curve backwards.
            bool backwards = loopType == LoopType.Yoyo
                && (t < 1f ? completedLoops % 2 != 0 : completedLoops % 2 == 0);
            if (backwards) t = 1f - t;

            try { apply(EaseCurves.Evaluate(ease, t)); }
            catch (Exception e) { Fail(e); return; }

            Call(onUpdate);
            if (done && active)
            {
                active = false; // auto-kill
                Call(onComplete);
            }
        }

        private static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Engine.ReportException(e); } // logged and kept, as the engine does for scripts
        }

        private void Fail(Exception e)
        {
            Engine.ReportException(e); // the tween is killed, as DOTween's safe mode does
            active = false;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply) { }
    }

    /// <summary>Holds the live tweens and advances them once per engine frame.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.Ticked += Tick;
                Engine.Resetting += Clear;
            }
            tweens.Add(t);
            return t;
        }

        private static void Tick()
        {
            // Tweens made by a callback during this tick start on the next one.
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (!t.active) continue;
                if (t.TargetGone) { t.active = false; continue; }
                t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        private static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }
    }

    internal static class EaseCurves
    {
        private const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t;
            }
        }
    }
}
