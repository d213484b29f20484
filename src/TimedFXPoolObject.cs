/*
 * Pooled effect that moves under a parent to a world position and schedules ReturnToPool after
 * duration seconds; a negative duration schedules nothing.
 */
using DG.Tweening;
using UnityEngine;

public class TimedFXPoolObject : PooledPrefabMonobehavior
{
    public Vector3 offset;
    
    private Tween _killTween;

    public TimedFXPoolObject Init(Transform parent, Vector3 position, float duration)
    {
        transform.SetParent(parent);
        transform.position = position;
        // A duration of zero still schedules the call.
        if (duration >= 0)
            _killTween = DOVirtual.DelayedCall(duration, ReturnToPool);

        return this;
    }

    private void OnDisable()
    {
        // Cancels the pending return so that a disabled or reused instance cannot be returned by
        // an old timer.
        if (_killTween != null && _killTween.active)
        {
            _killTween.Kill();
            _killTween = null;
        }
    }
}
