// Stand-in for DOTween (DG.Tweening): TweenSettingsExtensions (chained settings, Sequence building) and TweenExtensions (control).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only a few of DOTween's settings. Sequence building here has Insert, AppendInterval
    /// and the callback methods, but not Append, Join or Prepend.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        // Applies a setting to a live tween; nested tweens are locked (as DOTween) unless 'nested'.
        static T Set<T>(T t, Action<T> set, bool nested = true) where T : Tween
        {
            if (t != null && t.active && (nested || !t.isSequenced)) set(t);
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween => Set(t, x => x.autoKill = autoKillOnCompletion, false);
        public static T SetTarget<T>(this T t, object target) where T : Tween => Set(t, x => x.target = target);
        public static T SetLoops<T>(this T t, int loops) where T : Tween => t == null ? t : SetLoops(t, loops, t.loopType);

        /// <summary>loops -1 = infinite.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => Set(t, x =>
        {
            x.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            x.loopType = loopType;
        }, false);

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, x =>
        {
            x.easeType = ease;
            x.customEase = null;
        });

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween => Set(t, x =>
        {
            x.easeType = customEase == null ? DOTween.defaultEaseType : Ease.INTERNAL_Custom;
            x.customEase = customEase;
        });

        /// <summary>isIndependentUpdate: ignore Unity's Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => SetUpdate(t, DOTween.defaultUpdateType, isIndependentUpdate);

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween => Set(t, x =>
        {
            x.updateType = updateType;
            x.isIndependentUpdate = isIndependentUpdate;
        }, false);

        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, x =>
        {
            if (x.startupDone) return;
            x.delay = delay > 0f ? delay : 0f;
            x.elapsedDelay = 0f;
            x.delayComplete = x.delay <= 0f;
        }, false);

        public static T SetRelative<T>(this T t) where T : Tween => SetRelative(t, true);
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween => Set(t, x => x.isRelative = x.startupDone || x.isFrom ? x.isRelative : isRelative);

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onUpdate = action);
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onStepComplete = action);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onComplete = action);

        /// <summary>Plays from the given value to the current one (the target jumps to the given value at once).</summary>
        public static T From<T>(this T t) where T : Tweener => From(t, false);
        public static T From<T>(this T t, bool isRelative) where T : Tweener => Set(t, x => x.DoFrom(isRelative || x.isRelative), false);

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => Set(s, x => x.DoInsert(atPosition, t));
        public static Sequence AppendInterval(this Sequence s, float interval) => Set(s, x => x.Shift(interval, false));
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => Set(s, x => x.DoInsertCallback(x.duration, callback));
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => Set(s, x => x.DoInsertCallback(atPosition, callback));
    }

    /// <summary>
    /// Holds only Complete(bool), Kill and IsActive. DOTween also has a parameterless Complete()
    /// and control methods such as Play, Pause, Restart and Rewind.
    /// </summary>
    public static class TweenExtensions
    {
        static bool Ok(Tween t) => t != null && t.active && !t.isSequenced;

        /// <summary>Jumps to the end (not for infinite loops); withCallbacks also fires OnStepComplete and Sequence callbacks.</summary>
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (Ok(t)) t.DoComplete(withCallbacks);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Ok(t)) return;
            if (complete) t.DoComplete(false);
            t.DoKill(false);
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
    }
}
