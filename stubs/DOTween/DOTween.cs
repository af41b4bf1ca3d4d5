// Stand-in for the DOTween tween library (namespace DG.Tweening): the tweens and chain settings the scripts use,
// advanced by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, OutBack, InBack, InOutQuart }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public class Tweener
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, started, killed;
        internal Func<float[]> getter;
        internal Action<float[]> setter;
        internal Func<float[], float, float[]> shape;   // value at eased time t from the start values
        internal float[] start;
        Action onComplete;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tweener OnComplete(Action action) { onComplete = action; return this; }

        /// <summary>Tweens from the given value to the current one.</summary>
        public Tweener From()
        {
            var to = getter();
            var from = shape(to, 1);
            start = from;
            shape = Lerp(to);
            started = true;
            setter(from);
            return this;
        }

        internal static Func<float[], float, float[]> Lerp(float[] end) => (s, t) =>
        {
            var v = new float[s.Length];
            for (int i = 0; i < s.Length; i++) v[i] = s[i] + (end[i] - s[i]) * t;
            return v;
        };

        internal bool Advance()
        {
            if (killed || !target) return false;
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started) { start = getter(); started = true; }
            elapsed += dt;
            float t = duration <= 0 ? float.MaxValue : elapsed / duration;
            bool finished = loops >= 0 && t >= Math.Max(1, loops);
            int loop = finished ? Math.Max(1, loops) - 1 : (int)Math.Floor(t);
            float local = finished ? 1 : t - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1 - local;
            setter(shape(start, Eased(local)));
            if (!finished) return true;
            onComplete?.Invoke();
            return false;
        }

        float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
                default: return t * (2 - t);
            }
        }
    }

    internal static class Tweens
    {
        static readonly List<Tweener> running = new List<Tweener>();

        static Tweens() => EngineHost.FrameHooks += Update;

        static void Update()
        {
            foreach (var t in running.ToArray())
            {
                bool alive;
                try { alive = t.Advance(); }
                catch (Exception e) { EngineHost.Report(e); alive = false; }
                if (!alive) running.Remove(t);
            }
        }

        internal static Tweener Add(Object target, float duration, Func<float[]> get, Action<float[]> set, float[] end) =>
            Add(target, duration, get, set, Tweener.Lerp(end));

        internal static Tweener Add(Object target, float duration, Func<float[]> get, Action<float[]> set, Func<float[], float, float[]> shape)
        {
            var t = new Tweener { target = target, duration = duration, getter = get, setter = set, shape = shape };
            running.Add(t);
            return t;
        }

        internal static void Kill(Object target) => running.RemoveAll(t => ReferenceEquals(t.target, target));

        internal static float[] V(Vector3 v) => new[] { v.x, v.y, v.z };
        internal static Vector3 V(float[] a) => new Vector3(a[0], a[1], a[2]);
        internal static float[] C(Color c) => new[] { c.r, c.g, c.b, c.a };
        internal static Color C(float[] a) => new Color(a[0], a[1], a[2], a[3]);

        internal static Tweener Punch(Transform t, Vector3 punch, float duration, int vibrato, Func<Vector3> get, Action<Vector3> set) =>
            Add(t, duration, () => V(get()), a => set(V(a)), (s, k) =>
            {
                float wave = (float)Math.Sin(k * Math.PI * Math.Max(1, vibrato)) * (1 - k);
                return V(V(s) + punch * wave);
            }).SetEase(Ease.Linear);
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here; in DOTween, true rounds the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 to, float duration, bool snapping = false) =>
            Tweens.Add(t, duration, () => Tweens.V(t.position), a => t.position = Tweens.V(a), Tweens.V(to));
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false) =>
            Tweens.Add(t, duration, () => Tweens.V(t.localPosition), a => t.localPosition = Tweens.V(a), Tweens.V(to));
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration) =>
            Tweens.Add(t, duration, () => new[] { t.localPosition.x }, a => t.localPosition = new Vector3(a[0], t.localPosition.y, t.localPosition.z), new[] { to });
        public static Tweener DOLocalMoveY(this Transform t, float to, float duration) =>
            Tweens.Add(t, duration, () => new[] { t.localPosition.y }, a => t.localPosition = new Vector3(t.localPosition.x, a[0], t.localPosition.z), new[] { to });

        /// <summary>Moves by an amount; several at once add up.</summary>
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 by, float duration)
        {
            var done = Vector3.zero;
            return Tweens.Add(t, duration, () => new[] { 0f }, a =>
            {
                var now = by * a[0];
                t.position += now - done;
                done = now;
            }, new[] { 1f });
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            Tweens.Add(t, duration, () => Tweens.V(t.localScale), a => t.localScale = Tweens.V(a), Tweens.V(to));
        public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(Vector3.one * to, duration);

        /// <summary>
        /// The mode argument is ignored, and here and in DOLocalRotate the three Euler angles are
        /// interpolated separately, so a turn from 350 to 10 degrees sweeps back 340 degrees,
        /// whereas DOTween's Fast mode takes the 20-degree shortest way.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweens.Add(t, duration, () => Tweens.V(t.eulerAngles), a => t.eulerAngles = Tweens.V(a), Tweens.V(to));
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweens.Add(t, duration, () => Tweens.V(t.localRotation.eulerAngles), a => t.localRotation = Quaternion.Euler(Tweens.V(a)), Tweens.V(to));

        /// <summary>
        /// Elasticity is ignored: the offset is a sine of vibrato half-waves fading linearly to
        /// zero, unlike DOTween, where elasticity sets how far the value swings back past its
        /// start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Tweens.Punch(t, punch, duration, vibrato, () => t.localScale, v => t.localScale = v);
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Tweens.Punch(t, punch, duration, vibrato, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v));

        public static Tweener DOColor(this Graphic g, Color to, float duration) =>
            Tweens.Add(g, duration, () => Tweens.C(g.color), a => g.color = Tweens.C(a), Tweens.C(to));
        public static Tweener DOColor(this SpriteRenderer r, Color to, float duration) =>
            Tweens.Add(r, duration, () => Tweens.C(r.color), a => r.color = Tweens.C(a), Tweens.C(to));
        public static Tweener DOFade(this Graphic g, float to, float duration) =>
            Tweens.Add(g, duration, () => new[] { g.color.a }, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a[0]), new[] { to });

        /// <summary>Stops the tweens of this target.</summary>
        public static int DOKill(this Component target, bool complete = false) { Tweens.Kill(target); return 0; }
    }
}
