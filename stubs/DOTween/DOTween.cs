// Stand-in for DOTween (DG.Tweening): DOTween, DOVirtual, the tween list, eases and the value factories.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static bool useSafeMode = true;
        public static bool showUnityEditorReport, debugMode, debugStoreTargetId;
        public static float timeScale = 1f;
        public static bool defaultAutoKill = true, defaultTimeScaleIndependent, defaultRecyclable;
        public static UpdateType defaultUpdateType = UpdateType.Normal;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f, defaultEasePeriod;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static LogBehaviour logBehaviour { get; set; } = LogBehaviour.ErrorsOnly;

        sealed class Initializer : IDOTweenInit
        {
        }

        /// <summary>
        /// This stub only copies the arguments given into the static settings, unlike DOTween's
        /// Init, which also creates its update GameObject.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            return new Initializer();
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => TweenMaker.Value<float, FloatOptions>(getter, setter, endValue, duration, (a, b) => a + b, (a, b) => a - b, (a, c, e) => a + c * e,
                (t, v) => t.plugOptions.snapping ? (float)Math.Round(v) : v);

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => TweenMaker.Value<Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b) => a + b, (a, b) => a - b, (a, c, e) => a + c * e,
                (t, v) => TweenMaker.Constrain(t.plugOptions, v, getter));

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => TweenMaker.Value<Color, ColorOptions>(getter, setter, endValue, duration, (a, b) => a + b, (a, b) => a - b, (a, c, e) => a + c * e,
                (t, v) =>
                {
                    if (!t.plugOptions.alphaOnly) return v;
                    Color c = getter();
                    c.a = v.a;
                    return c;
                });

        /// <summary>Tweens only the alpha of a colour.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var t = To(getter, setter, new Color(0f, 0f, 0f, endValue), duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenRunner.Matching(targetOrId))
            {
                n++;
                t.Kill(complete);
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenRunner.tweens.ToArray())
            {
                if (!t.active) continue;
                n++;
                t.Kill(complete);
            }
            return n;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after a delay (unscaled time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback)
                .SetUpdate(UpdateType.Normal, ignoreTimeScale).SetAutoKill(true);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The list of top-level tweens, advanced by the frame loop's hook.</summary>
    internal static class TweenRunner
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static int CurrentFrame { get { return Time.frameCount; } }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static List<Tween> Matching(object targetOrId)
        {
            var list = new List<Tween>();
            if (targetOrId == null) return list;
            foreach (var t in tweens)
            {
                if (!t.active) continue;
                if (ReferenceEquals(t.target, targetOrId) || t.id != null && t.id.Equals(targetOrId)) list.Add(t);
            }
            return list;
        }

        /// <summary>Advances the tweens of one update type; tweens created in the current frame wait for the next one.</summary>
        internal static void Update(UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            if (tweens.Count == 0) return;
            int frame = CurrentFrame;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                // Late tweens advance together with the Normal ones in this stub, unlike DOTween,
                // which updates them in LateUpdate.
                UpdateType ut = t.updateType == UpdateType.Late ? UpdateType.Normal : t.updateType;
                if (ut != type || type != UpdateType.Manual && t.createdFrame == frame) continue;
                t.Update((t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * DOTween.timeScale * t.timeScale);
            }
        }

        /// <summary>Kills every tween silently and restores DOTween's settings.</summary>
        internal static void Reset()
        {
            foreach (var t in tweens.ToArray()) t.DoKill(true);
            tweens.Clear();
            DOTween.timeScale = 1f;
            DOTween.useSafeMode = true;
            DOTween.defaultAutoKill = true;
            DOTween.defaultTimeScaleIndependent = false;
            DOTween.defaultUpdateType = UpdateType.Normal;
            DOTween.defaultEaseType = Ease.OutQuad;
            DOTween.defaultEaseOvershootOrAmplitude = 1.70158f;
            DOTween.defaultEasePeriod = 0f;
            DOTween.defaultLoopType = LoopType.Restart;
            DOTween.logBehaviour = LogBehaviour.ErrorsOnly;
        }
    }

    /// <summary>Easing equations (Robert Penner's standard curves).</summary>
    internal static class EaseManager
    {
        const float TwoPi = (float)(Math.PI * 2);

        internal static float Evaluate(Ease ease, EaseFunction custom, float time, float duration, float s, float period)
        {
            if (ease == Ease.INTERNAL_Custom && custom != null)
            {
                if (duration <= 0f) return 1f;
                float v = custom(Math.Min(time, duration), duration, s, period);
                return time >= duration && Math.Abs(v - 1f) < 1e-3f ? 1f : v;
            }
            if (ease == Ease.Unset) ease = DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType;
            if (duration <= 0f || time >= duration || ease == Ease.INTERNAL_Zero) return 1f;
            if (time <= 0f) return 0f;
            float x = time / duration;
            // Flash eases fall back to linear progress in this stub, unlike DOTween, which gives
            // them their own flashing curves.
            if (ease < Ease.InSine || ease > Ease.InOutBounce) return x; // Linear, Flash eases, Custom without a function
            int family = (ease - Ease.InSine) / 3, kind = (ease - Ease.InSine) % 3;
            if (ease >= Ease.InElastic && ease <= Ease.InOutElastic) return Elastic(ease, x, s, period / duration);
            if (kind == 0) return In(family, x, s);
            if (kind == 1) return 1f - In(family, 1f - x, s);
            if (family == 8) s *= 1.525f;
            return x < 0.5f ? In(family, x * 2f, s) * 0.5f : 1f - In(family, 2f - x * 2f, s) * 0.5f;
        }

        // The "In" curve of a family: Sine, Quad, Cubic, Quart, Quint, Expo, Circ, (Elastic), Back, Bounce.
        static float In(int family, float x, float s)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(x * Math.PI / 2);
                case 5: return x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1f));
                case 6: return 1f - (float)Math.Sqrt(1f - x * x);
                case 8: return x * x * ((s + 1f) * x - s);
                case 9: return 1f - BounceOut(1f - x);
                default: return (float)Math.Pow(x, family + 1);
            }
        }

        // x: normalized time; a: amplitude; p: normalized period (0 = default).
        static float Elastic(Ease ease, float x, float a, float p)
        {
            if (p <= 0f) p = ease == Ease.InOutElastic ? 0.45f : 0.3f;
            float s0 = a < 1f ? p / 4f : p / TwoPi * (float)Math.Asin(1f / a);
            if (a < 1f) a = 1f;
            if (ease == Ease.InOutElastic) x = x * 2f;
            float y = x - 1f;
            if (ease == Ease.OutElastic || ease == Ease.InOutElastic && y >= 0f)
            {
                if (ease == Ease.OutElastic) y = x;
                float v = a * (float)Math.Pow(2, -10 * y) * (float)Math.Sin((y - s0) * TwoPi / p);
                return ease == Ease.OutElastic ? v + 1f : v * 0.5f + 1f;
            }
            float w = -(a * (float)Math.Pow(2, 10 * y) * (float)Math.Sin((y - s0) * TwoPi / p));
            return ease == Ease.InOutElastic ? w * 0.5f : w;
        }

        static float BounceOut(float x)
        {
            if (x < 1f / 2.75f) return 7.5625f * x * x;
            if (x < 2f / 2.75f) return 7.5625f * (x -= 1.5f / 2.75f) * x + 0.75f;
            if (x < 2.5f / 2.75f) return 7.5625f * (x -= 2.25f / 2.75f) * x + 0.9375f;
            return 7.5625f * (x -= 2.625f / 2.75f) * x + 0.984375f;
        }
    }

    /// <summary>Builders for the special tweens the shortcuts make (rotation, punch, path).</summary>
    internal static class TweenMaker
    {
        // A plain value tween: start + change * e (the end value exactly at e = 1); post adjusts it (axis, snapping, alpha only).
        internal static TweenerCore<T, T, TO> Value<T, TO>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> sub, Func<T, T, float, T> lerp, Func<TweenerCore<T, T, TO>, T, T> post) where TO : struct
        {
            var t = new TweenerCore<T, T, TO>(getter, setter, endValue, duration) { read = () => getter(), add = add, sub = sub };
            t.apply = e => setter(post(t, e == 1f ? t.endValue : lerp(t.startValue, t.changeValue, e)));
            return t;
        }

        internal static Vector3 Constrain(VectorOptions o, Vector3 v, DOGetter<Vector3> getter)
        {
            if (o.axisConstraint != AxisConstraint.None)
            {
                Vector3 c = getter();
                if (o.axisConstraint == AxisConstraint.X) c.x = v.x;
                else if (o.axisConstraint == AxisConstraint.Y) c.y = v.y;
                else c.z = v.z;
                v = c;
            }
            return o.snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            else if (a < -180f) a += 360f;
            return a;
        }

        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter,
            Vector3 endValue, float duration, RotateMode mode)
        {
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration);
            t.plugOptions.rotateMode = mode;
            bool local = mode == RotateMode.LocalAxisAdd, world = mode == RotateMode.WorldAxisAdd;
            t.read = () => getter().eulerAngles;
            t.add = (a, b) => a + b;
            t.sub = (a, b) => a - b;
            t.startup = () =>
            {
                t.startValue = getter().eulerAngles;
                if (local || world)
                {
                    t.changeValue = t.endValue;
                    return;
                }
                if (t.isRelative) t.endValue = t.startValue + t.endValue;
                Vector3 c = t.endValue - t.startValue;
                if (mode == RotateMode.Fast && !t.isRelative) c = new Vector3(Wrap(c.x), Wrap(c.y), Wrap(c.z));
                t.changeValue = c;
            };
            t.increment = () =>
            {
                if (local) t.startValue = (Quaternion.Euler(t.startValue) * Quaternion.Euler(t.changeValue)).eulerAngles;
                else if (world) t.startValue = (Quaternion.Euler(t.changeValue) * Quaternion.Euler(t.startValue)).eulerAngles;
                else
                {
                    t.startValue = t.startValue + t.changeValue;
                    t.endValue = t.startValue + t.changeValue;
                }
            };
            t.apply = e =>
            {
                if (local) setter(Quaternion.Euler(t.startValue) * Quaternion.Euler(t.changeValue * e));
                else if (world) setter(Quaternion.Euler(t.changeValue * e) * Quaternion.Euler(t.startValue));
                else setter(Quaternion.Euler(e == 1f ? t.endValue : t.startValue + t.changeValue * e));
            };
            return t;
        }

        // A tween that moves through offsets from the start value (0 at both ends), easing each segment.
        static TweenerCore<Vector3, Vector3, VectorOptions> Offsets(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3[] offsets, bool snapping)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, Vector3.zero, duration);
            t.plugOptions.snapping = snapping;
            t.startup = () => t.startValue = t.endValue = getter();
            int n = offsets.Length - 1;
            t.applyRaw = r =>
            {
                Vector3 v = t.startValue;
                if (r < 1f)
                {
                    float x = r * n;
                    int i = Math.Min((int)x, n - 1);
                    Vector3 a = offsets[i], b = offsets[i + 1];
                    v = v + a + (b - a) * t.EaseValue(x - i, 1f);
                    if (snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                }
                setter(v);
            };
            return t;
        }

        static int Segments(float duration, int vibrato)
        {
            return Math.Max(2, (int)(vibrato * duration));
        }

        /// <summary>Punch: to +punch, then back and forth with decaying amplitude (elasticity scales the backswings), ending at the start.</summary>
        internal static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping = false)
        {
            elasticity = Math.Clamp(elasticity, 0f, 1f);
            int n = Segments(duration, vibrato);
            var offsets = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float decay = (float)(n - i + 1) / n;
                offsets[i] = punch * ((i % 2 == 1 ? 1f : -elasticity) * decay);
            }
            return Offsets(getter, setter, duration, offsets, snapping);
        }

        internal static TweenerCore<Vector3, Path, PathOptions> Path(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] path,
            float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            var points = path == null ? new Vector3[0] : (Vector3[])path.Clone();
            var t = new TweenerCore<Vector3, Path, PathOptions>(getter, setter, new Path(pathType, points, resolution), duration);
            t.plugOptions.mode = pathMode;
            t.startup = () =>
            {
                Vector3 start = getter();
                var wps = new Vector3[points.Length + 1];
                wps[0] = start;
                for (int i = 0; i < points.Length; i++) wps[i + 1] = t.isRelative ? points[i] + start : points[i];
                var p = new Path(pathType, wps, resolution);
                p.Build();
                t.startValue = t.endValue = t.changeValue = p;
            };
            t.apply = e => setter(t.endValue.GetPoint(e));
            return t;
        }
    }
}
