// Stand-in for DOTween (DG.Tweening): the shortcut extensions (Transform, Material, Camera, Component) and DOTweenModuleUI.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using FloatTween = DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>;
using ColorTween = DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>;
using V2Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>;
using V3Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions>;
using RotTween = DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Vector3, DG.Tweening.Plugins.Options.QuaternionOptions>;
using PathTween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions>;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // A Vector3 tween on one property of the transform (0 position, 1 localPosition, 2 localScale), maybe on one axis.
        static V3Tween V3(Transform tr, int prop, Vector3 endValue, float duration, bool snapping = false, AxisConstraint axis = AxisConstraint.None)
        {
            DOGetter<Vector3> get = prop == 0 ? () => tr.position : prop == 1 ? () => tr.localPosition : () => tr.localScale;
            DOSetter<Vector3> set = prop == 0 ? x => tr.position = x : prop == 1 ? x => tr.localPosition = x : x => tr.localScale = x;
            var t = DOTween.To(get, set, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            t.target = tr;
            return t;
        }

        static Vector3 Axis(AxisConstraint axis, float v)
        {
            return new Vector3(axis == AxisConstraint.X ? v : 0f, axis == AxisConstraint.Y ? v : 0f, axis == AxisConstraint.Z ? v : 0f);
        }

        public static V3Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => V3(target, 0, endValue, duration, snapping);
        public static V3Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 0, Axis(AxisConstraint.X, endValue), duration, snapping, AxisConstraint.X);
        public static V3Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 0, Axis(AxisConstraint.Y, endValue), duration, snapping, AxisConstraint.Y);
        public static V3Tween DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 0, Axis(AxisConstraint.Z, endValue), duration, snapping, AxisConstraint.Z);
        public static V3Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => V3(target, 1, endValue, duration, snapping);
        public static V3Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 1, Axis(AxisConstraint.X, endValue), duration, snapping, AxisConstraint.X);
        public static V3Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 1, Axis(AxisConstraint.Y, endValue), duration, snapping, AxisConstraint.Y);
        public static V3Tween DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 1, Axis(AxisConstraint.Z, endValue), duration, snapping, AxisConstraint.Z);
        public static V3Tween DOScale(this Transform target, Vector3 endValue, float duration) => V3(target, 2, endValue, duration);
        public static V3Tween DOScale(this Transform target, float endValue, float duration) => V3(target, 2, new Vector3(endValue, endValue, endValue), duration);
        public static V3Tween DOScaleX(this Transform target, float endValue, float duration) => V3(target, 2, Axis(AxisConstraint.X, endValue), duration, false, AxisConstraint.X);
        public static V3Tween DOScaleY(this Transform target, float endValue, float duration) => V3(target, 2, Axis(AxisConstraint.Y, endValue), duration, false, AxisConstraint.Y);
        public static V3Tween DOScaleZ(this Transform target, float endValue, float duration) => V3(target, 2, Axis(AxisConstraint.Z, endValue), duration, false, AxisConstraint.Z);

        public static RotTween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => TweenMaker.Rotate(() => target.rotation, x => target.rotation = x, endValue, duration, mode).SetTarget(target);

        public static RotTween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => TweenMaker.Rotate(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode).SetTarget(target);

        // Punch and shake end exactly on the start value.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
            => TweenMaker.Punch(() => target.localPosition, x => target.localPosition = x, punch, duration, vibrato, elasticity, snapping).SetTarget(target);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => TweenMaker.Punch(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity).SetTarget(target);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => TweenMaker.Punch(() => target.localRotation.eulerAngles, x => target.localRotation = Quaternion.Euler(x), punch, duration, vibrato, elasticity).SetTarget(target);

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => TweenMaker.Shake(() => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, snapping, fadeOut).SetTarget(target);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => DOShakeScale(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => TweenMaker.Shake(() => target.localScale, x => target.localScale = x, duration, strength, vibrato, randomness, false, fadeOut).SetTarget(target);

        // Paths start at the current position and go through the waypoints.
        public static PathTween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => TweenMaker.Path(() => target.position, x => target.position = x, path, duration, pathType, pathMode, resolution).SetTarget(target);

        public static PathTween DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => TweenMaker.Path(() => target.localPosition, x => target.localPosition = x, path, duration, pathType, pathMode, resolution).SetTarget(target);

        public static ColorTween DOColor(this Material target, Color endValue, float duration)
            => DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static ColorTween DOFade(this Material target, float endValue, float duration)
            => DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static FloatTween DOFieldOfView(this Camera target, float endValue, float duration)
            => DOTween.To(() => target.fieldOfView, x => target.fieldOfView = x, endValue, duration).SetTarget(target);

        // Kill / complete the tweens whose target is this object.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOComplete(this Material target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }

    /// <summary>DOTween's UI module (also called as plain static methods).</summary>
    public static class DOTweenModuleUI
    {
        public static FloatTween DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);

        public static ColorTween DOFade(this Graphic target, float endValue, float duration)
            => DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static ColorTween DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static ColorTween DOFade(this Image target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);
        public static ColorTween DOColor(this Image target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);

        public static FloatTween DOFillAmount(this Image target, float endValue, float duration)
            => DOTween.To(() => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration).SetTarget(target);

        public static V2Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Anchor(target, endValue, duration, snapping, AxisConstraint.None);

        public static V2Tween DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Anchor(target, new Vector2(endValue, 0f), duration, snapping, AxisConstraint.X);

        public static V2Tween DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Anchor(target, new Vector2(0f, endValue), duration, snapping, AxisConstraint.Y);

        public static V2Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration);
            t.plugOptions.snapping = snapping;
            return t.SetTarget(target);
        }

        static V2Tween Anchor(RectTransform target, Vector2 endValue, float duration, bool snapping, AxisConstraint axis)
        {
            var t = DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            return t.SetTarget(target);
        }
    }
}
