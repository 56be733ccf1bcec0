// Stand-in for DOTween (DG.Tweening): the Transform shortcuts the scripts call.
using System;
using UnityEngine;
using Random = System.Random;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360 }

    public static class ShortcutExtensions
    {
        private static readonly Random shakeRandom = new Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return Make(target, duration, () => from = target.position,
                e => target.position = Snap(Lerp(from, endValue, e), snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, snapping, endValue,
                () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, snapping, endValue,
                () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return Make(target, duration, () => from = target.localPosition,
                e => target.localPosition = Snap(Lerp(from, endValue, e), snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, snapping, endValue,
                () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, snapping, endValue,
                () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; });
        }

        /// <summary>Scales uniformly from the current localScale to (endValue, endValue, endValue).</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = default(Vector3);
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return Make(target, duration, () => from = target.localScale,
                e => target.localScale = Lerp(from, to, e));
        }

        /// <summary>Rotates the world rotation by Euler angles. Fast takes the shortest way on each axis;
        /// FastBeyond360 goes the whole way from the current angles to endValue (e.g. 0 to 360 is one turn).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default(Vector3);
            Vector3 change = default(Vector3);
            return Make(target, duration,
                () =>
                {
                    from = target.eulerAngles;
                    change = endValue - from;
                    if (mode == RotateMode.Fast)
                        change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                },
                e => target.rotation = Quaternion.Euler(from + change * e));
        }

        /// <summary>Shakes the position around where it was when the shake started, through about
        /// vibrato * duration random points (directions within randomness degrees of a reversal,
        /// strength fading to 0 when fadeOut), and ends back at that position.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = default(Vector3);
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] offsets = new Vector3[n + 1];
            return Make(target, duration,
                () =>
                {
                    from = target.position;
                    double ang = shakeRandom.NextDouble() * 360.0;
                    for (int i = 1; i < n; i++)
                    {
                        if (i > 1) ang = ang - 180.0 + (shakeRandom.NextDouble() * 2.0 - 1.0) * randomness;
                        float s = fadeOut ? strength * (1f - (float)i / n) : strength;
                        double rad = ang * Math.PI / 180.0;
                        offsets[i] = new Vector3((float)Math.Cos(rad) * s, (float)Math.Sin(rad) * s, 0f);
                    }
                },
                e =>
                {
                    float f = Math.Max(0f, Math.Min(1f, e)) * n;
                    int i = Math.Min((int)f, n - 1);
                    Vector3 off = Lerp(offsets[i], offsets[i + 1], f - i);
                    target.position = Snap(from + off, snapping);
                });
        }

        private static Tweener Axis(Transform target, float duration, bool snapping, float endValue, Func<float> get, Action<float> set)
        {
            float from = 0f;
            return Make(target, duration, () => from = get(),
                e =>
                {
                    float v = from + (endValue - from) * e;
                    set(snapping ? (float)Math.Round(v) : v);
                });
        }

        private static Tweener Make(Transform target, float duration, Action startup, Action<float> apply)
        {
            return TweenManager.Add(new Tweener(target, duration, startup, apply));
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            if (!snapping) return v;
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }

        private static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }
    }
}
