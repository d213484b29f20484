// Stand-in for DOTween (DG.Tweening): the tween core (Tween, Tweener, TweenerCore, Sequence).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Anything a Sequence can hold: a tween or a callback, placed at [sequencedPosition, sequencedEndPosition].</summary>
    public abstract class ABSSequentiable
    {
        internal float sequencedPosition;
        internal float sequencedEndPosition;
        internal TweenCallback onStart;
    }

    internal sealed class SequenceCallback : ABSSequentiable
    {
        internal readonly TweenCallback callback;

        internal SequenceCallback(float at, TweenCallback callback)
        {
            sequencedPosition = sequencedEndPosition = at;
            this.callback = callback;
        }
    }
}

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        public float timeScale = 1f;
        public object id, target;
        public TweenCallback onPlay, onUpdate, onStepComplete, onComplete, onKill;
        public bool active { get; internal set; } = true;
        public bool isRelative { get; internal set; }

        internal UpdateType updateType;
        internal bool isIndependentUpdate;
        internal float delay, elapsedDelay, duration;
        internal bool delayComplete = true;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType;
        internal float easeOvershootOrAmplitude, easePeriod;
        internal EaseFunction customEase;
        internal bool autoKill, isPlaying = true, isComplete, startupDone, playedOnce, isFrom, isSequenced;
        internal int createdFrame;
        // Play state: full position (loops included), loops done, position in the current loop.
        internal float fullPos, pos;
        internal int completedLoops;
        internal bool loopFresh = true;

        internal Tween()
        {
            autoKill = DOTween.defaultAutoKill;
            loopType = DOTween.defaultLoopType;
            updateType = DOTween.defaultUpdateType;
            isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
            easeType = DOTween.defaultEaseType;
            easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
            easePeriod = DOTween.defaultEasePeriod;
            createdFrame = TweenRunner.CurrentFrame;
            TweenRunner.Add(this);
        }

        internal float FullDuration => duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops;

        // Safe mode: a tween whose target is a destroyed Unity object is killed silently.
        internal bool TargetDestroyed() => target is UnityEngine.Object o && o == null;

        internal float EaseValue(float time, float dur) => EaseManager.Evaluate(easeType, customEase, time, dur, easeOvershootOrAmplitude, easePeriod);

        // Safe mode (as DOTween): an exception in a callback is logged, not thrown.
        internal void Fire(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e) when (DOTween.useSafeMode)
            {
                UnityEngine.Debug.LogError("DOTween: error inside a tween callback (safe mode): " + e);
            }
        }

        internal void Startup()
        {
            if (startupDone) return;
            startupDone = true;
            DoStartup();
        }

        internal virtual void DoStartup() { }

        // Renders the current loop k from pos to 'to' (a position inside the loop).
        internal abstract void RenderSegment(int k, float to, bool callbacks);

        // Called when a new loop begins (after loop k-1 completed).
        internal virtual void OnLoopStart() { }

        // Puts the target back to the start state (no callbacks) and resets the play state.
        internal virtual void ResetToStart()
        {
            fullPos = pos = 0f;
            completedLoops = 0;
            loopFresh = true;
            isComplete = false;
        }

        /// <summary>Frame update of a top-level tween; dt already holds every time scale.</summary>
        internal void Update(float dt)
        {
            if (!active || !isPlaying || dt <= 0f) return;
            // This stub silently kills any tween whose Unity target is destroyed, whatever
            // useSafeMode holds. DOTween's safe mode instead catches the exception that the getter
            // or setter throws.
            if (TargetDestroyed())
            {
                DoKill(true);
                return;
            }
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - 1e-5f) return;
                dt = Math.Max(0f, elapsedDelay - delay);
                elapsedDelay = delay;
                delayComplete = true;
            }
            Seek(fullPos + dt, true);
            if (active && isComplete && autoKill) DoKill(false);
        }

        /// <summary>Moves to full position 'to'. callbacks=false is a plain goto: only OnUpdate/OnComplete fire (as DOTween).</summary>
        internal void Seek(float to, bool callbacks)
        {
            if (!active) return;
            float full = FullDuration;
            if (to >= full - 1e-5f * Math.Max(1f, full)) to = full;
            if (to < 0f) to = 0f;
            if (to < fullPos && startupDone) ResetToStart();
            Startup();
            if (!playedOnce && callbacks)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return;
                Fire(onPlay);
                if (!active) return;
            }
            bool wasComplete = isComplete;
            int kt;
            float pt;
            if (duration <= 0f)
            {
                kt = loops > 0 ? loops - 1 : 0;
                pt = 0f;
            }
            else
            {
                kt = (int)Math.Floor(to / duration);
                pt = to - kt * duration;
                if (loops >= 0 && kt >= loops)
                {
                    kt = loops - 1;
                    pt = duration;
                }
            }
            while (completedLoops < kt)
            {
                RenderSegment(completedLoops, duration, callbacks);
                if (!active) return;
                completedLoops++;
                pos = 0f;
                loopFresh = true;
                OnLoopStart();
                if (callbacks) Fire(onStepComplete);
                if (!active) return;
            }
            RenderSegment(kt, pt, callbacks);
            fullPos = to;
            if (!active) return;
            bool complete = to >= full;
            if (complete)
            {
                isComplete = true;
                isPlaying = false;
                completedLoops = loops > 0 ? loops : 1;
            }
            Fire(onUpdate);
            if (!active || !complete || wasComplete) return;
            if (callbacks) Fire(onStepComplete);
            if (active) Fire(onComplete);
        }

        internal void DoKill(bool silent)
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenRunner.Remove(this);
            if (this is Sequence s) s.KillChildren();
            if (!silent) Fire(onKill);
        }

        internal bool DoComplete(bool withCallbacks)
        {
            if (!active || isSequenced || loops < 0) return false;
            bool did = false;
            if (!isComplete)
            {
                delayComplete = true;
                Seek(FullDuration, withCallbacks);
                did = true;
            }
            isPlaying = false;
            if (active && autoKill) DoKill(false);
            return did;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }

        // Applies the value at position p (0..duration) of a loop.
        internal abstract void ApplyAt(float p);

        internal abstract void DoFrom(bool relative);

        internal override void RenderSegment(int k, float to, bool callbacks)
        {
            ApplyAt(loopType == LoopType.Yoyo && (k & 1) == 1 ? duration - to : to);
            pos = to;
            loopFresh = false;
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<ABSSequentiable> items = new List<ABSSequentiable>();

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        bool CanChange(string what)
        {
            if (active && !startupDone) return true;
            UnityEngine.Debug.LogWarning("DOTween: can't " + what + " a Sequence that is inactive or already started");
            return false;
        }

        void AddSorted(ABSSequentiable item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].sequencedPosition > item.sequencedPosition) i--;
            items.Insert(i, item);
        }

        internal void DoInsert(float at, Tween t)
        {
            if (!CanChange("add to")) return;
            if (t == null || !t.active || t.isSequenced || t == this)
            {
                UnityEngine.Debug.LogWarning("DOTween: can't add a null, killed or already nested tween to a Sequence");
                return;
            }
            TweenRunner.Remove(t);
            t.isSequenced = true;
            at += t.delay;
            t.delay = t.elapsedDelay = 0f;
            t.delayComplete = true;
            if (t.loops < 0) t.loops = 1;
            t.autoKill = false;
            t.sequencedPosition = at;
            t.sequencedEndPosition = at + t.FullDuration;
            if (t.sequencedEndPosition > duration) duration = t.sequencedEndPosition;
            AddSorted(t);
        }

        // Adds an interval at the end, or at the start (everything moves later).
        internal void Shift(float by, bool atStart)
        {
            if (!CanChange("add to")) return;
            if (atStart)
            {
                foreach (var item in items)
                {
                    item.sequencedPosition += by;
                    item.sequencedEndPosition += by;
                }
            }
            duration += by;
        }

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            if (!CanChange("add to") || callback == null) return;
            AddSorted(new SequenceCallback(at, callback));
            if (at > duration) duration = at;
        }

        internal void KillChildren()
        {
            foreach (var item in items)
            {
                if (item is Tween t)
                {
                    t.isPlaying = false;
                    t.active = false;
                    if (t is Sequence s) s.KillChildren();
                }
            }
        }

        float Eased(float p)
        {
            if (easeType == Ease.Linear && customEase == null || duration <= 0f) return p;
            return Math.Clamp(EaseValue(p, duration) * duration, 0f, duration);
        }

        internal override void RenderSegment(int k, float to, bool callbacks)
        {
            bool back = loopType == LoopType.Yoyo && (k & 1) == 1;
            float a = Eased(pos), b = Eased(to);
            if (back)
            {
                a = duration - a;
                b = duration - b;
            }
            bool fresh = loopFresh;
            pos = to;
            loopFresh = false;
            if (back || !fresh && b < a) Backward(a, b);
            else Forward(fresh ? 0f : a, b, fresh, callbacks);
        }

        void Forward(float from, float to, bool fresh, bool callbacks)
        {
            var list = items.ToArray();
            foreach (var item in list)
            {
                float s = item.sequencedPosition, e = item.sequencedEndPosition;
                if (s > to) break;
                if (!fresh && e <= from) continue;
                if (item is SequenceCallback c)
                {
                    if (callbacks) Fire(c.callback);
                }
                else
                {
                    var t = (Tween)item;
                    if (t.active && !t.TargetDestroyed()) t.Seek(Math.Min(to, e) - s, callbacks);
                }
                if (!active) return;
            }
        }

        void Backward(float from, float to)
        {
            var list = items.ToArray();
            for (int i = list.Length - 1; i >= 0; i--)
            {
                var t = list[i] as Tween;
                if (t == null || !t.active || !t.startupDone || t.TargetDestroyed()) continue;
                float s = t.sequencedPosition, e = t.sequencedEndPosition;
                if (s > from || e < to) continue;
                t.Seek(Math.Max(to, s) - s, false);
                if (!active) return;
            }
        }

        internal override void OnLoopStart()
        {
            if (loopType != LoopType.Yoyo) RewindChildren();
        }

        void RewindChildren()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i] is Tween t && t.active && t.startupDone && !t.TargetDestroyed()) t.ResetToStart();
            }
        }

        internal override void ResetToStart()
        {
            RewindChildren();
            base.ResetToStart();
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        // Filled by the factories: read the current value, add/subtract values, apply an eased fraction,
        // or (applyRaw) apply a raw 0..1 fraction doing its own easing; startup/increment override the defaults.
        internal Func<T2> read;
        internal Func<T2, T2, T2> add, sub;
        internal Action<float> apply, applyRaw;
        internal Action startup, increment;
        T2 start0, end0, change0;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0f ? 0f : duration;
        }

        internal override void DoStartup()
        {
            if (startup != null) startup();
            else
            {
                startValue = read();
                if (isRelative && add != null) endValue = add(startValue, endValue);
                if (sub != null) changeValue = sub(endValue, startValue);
            }
            start0 = startValue;
            end0 = endValue;
            change0 = changeValue;
        }

        internal override void DoFrom(bool relative)
        {
            if (read == null || startupDone) return;
            T2 current = read();
            startValue = relative && add != null ? add(current, endValue) : endValue;
            endValue = current;
            if (sub != null) changeValue = sub(endValue, startValue);
            isFrom = true;
            startupDone = true;
            start0 = startValue;
            end0 = endValue;
            change0 = changeValue;
            ApplyAt(0f);
        }

        internal override void ApplyAt(float p)
        {
            if (applyRaw != null) applyRaw(duration > 0f ? Math.Min(1f, p / duration) : 1f);
            else if (apply != null) apply(EaseValue(p, duration));
        }

        internal override void OnLoopStart()
        {
            if (loopType != LoopType.Incremental) return;
            if (increment != null) increment();
            else if (add != null && sub != null)
            {
                startValue = endValue;
                endValue = add(endValue, changeValue);
            }
        }

        internal override void ResetToStart()
        {
            if (startupDone)
            {
                startValue = start0;
                endValue = end0;
                changeValue = change0;
                ApplyAt(0f);
            }
            base.ResetToStart();
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    using UnityEngine;

    /// <summary>A path through waypoints (Linear or Catmull-Rom), evaluated at constant speed by arc length.</summary>
    public class Path
    {
        public PathType type;
        public int subdivisionsXSegment;
        public Vector3[] wps;
        public float length;
        float[] table;   // cumulative length at each sample
        float[] samples; // path parameter (segment index + fraction) at each sample

        /// <summary>
        /// The gizmoColor argument is ignored here, while DOTween's Path keeps it to draw the path
        /// gizmo in the editor.
        /// </summary>
        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment, Color? gizmoColor = null)
        {
            this.type = type;
            this.subdivisionsXSegment = subdivisionsXSegment < 1 ? 1 : subdivisionsXSegment;
            wps = waypoints ?? new Vector3[0];
        }

        internal void Build()
        {
            int segs = Math.Max(0, wps.Length - 1);
            int sub = type == PathType.Linear ? 1 : subdivisionsXSegment;
            int n = segs * sub + 1;
            table = new float[n];
            samples = new float[n];
            Vector3 prev = wps.Length > 0 ? wps[0] : Vector3.zero;
            for (int i = 1; i < n; i++)
            {
                float u = (float)i / sub;
                Vector3 p = Point(u);
                table[i] = table[i - 1] + Vector3.Distance(prev, p);
                samples[i] = u;
                prev = p;
            }
            length = table[n - 1];
        }

        // Point at path parameter u (segment index + fraction).
        Vector3 Point(float u)
        {
            int last = wps.Length - 1;
            if (last <= 0) return last == 0 ? wps[0] : Vector3.zero;
            int i = Math.Min((int)Math.Floor(u), last - 1);
            float f = u - i;
            Vector3 p1 = wps[i], p2 = wps[i + 1];
            if (type == PathType.Linear) return p1 + (p2 - p1) * f;
            Vector3 p0 = i > 0 ? wps[i - 1] : p1 * 2f - p2;
            Vector3 p3 = i + 2 <= last ? wps[i + 2] : p2 * 2f - p1;
            float f2 = f * f, f3 = f2 * f;
            return (p1 * 2f + (p2 - p0) * f + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * f2 + (p1 * 3f - p0 - p2 * 3f + p3) * f3) * 0.5f;
        }

        /// <summary>Point at a fraction (0..1) of the path's length.</summary>
        public Vector3 GetPoint(float perc)
        {
            if (table == null) Build();
            if (wps.Length == 0) return Vector3.zero;
            if (perc <= 0f) return wps[0];
            if (perc >= 1f || length <= 0f) return wps[wps.Length - 1];
            float d = perc * length;
            int i = Array.BinarySearch(table, d);
            if (i < 0) i = ~i;
            if (i <= 0) return wps[0];
            float span = table[i] - table[i - 1];
            float f = span > 0f ? (d - table[i - 1]) / span : 0f;
            return Point(samples[i - 1] + (samples[i] - samples[i - 1]) * f);
        }
    }
}
