// Stand-in for DOTween (DG.Tweening): the shortcut extensions (Transform, Material, Camera, Component) and DOTweenModuleUI.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using FloatTween = DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>;
using ColorTween = DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>;
using V3Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions>;
using RotTween = DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Vector3, DG.Tweening.Plugins.Options.QuaternionOptions>;
using PathTween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions>;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only some of DOTween's shortcuts. DOPath here drops its gizmoColor argument, which
    /// DOTween uses to draw the path gizmo in the editor.
    /// </summary>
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
        public static V3Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => V3(target, 1, endValue, duration, snapping);
        public static V3Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 1, Axis(AxisConstraint.X, endValue), duration, snapping, AxisConstraint.X);
        public static V3Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => V3(target, 1, Axis(AxisConstraint.Y, endValue), duration, snapping, AxisConstraint.Y);
        public static V3Tween DOScale(this Transform target, Vector3 endValue, float duration) => V3(target, 2, endValue, duration);
        public static V3Tween DOScale(this Transform target, float endValue, float duration) => V3(target, 2, new Vector3(endValue, endValue, endValue), duration);
        public static V3Tween DOScaleY(this Transform target, float endValue, float duration) => V3(target, 2, Axis(AxisConstraint.Y, endValue), duration, false, AxisConstraint.Y);

        public static RotTween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => TweenMaker.Rotate(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode).SetTarget(target);

        // A punch ends exactly on the start value.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => TweenMaker.Punch(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity).SetTarget(target);

        // Paths start at the current position and go through the waypoints.
        public static PathTween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => TweenMaker.Path(() => target.position, x => target.position = x, path, duration, pathType, pathMode, resolution).SetTarget(target);

        public static ColorTween DOColor(this Material target, Color endValue, float duration)
            => DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static FloatTween DOFieldOfView(this Camera target, float endValue, float duration)
            => DOTween.To(() => target.fieldOfView, x => target.fieldOfView = x, endValue, duration).SetTarget(target);

        // Kill the tweens whose target is this object.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    /// <summary>DOTween's UI module (also called as plain static methods).</summary>
    public static class DOTweenModuleUI
    {
        public static FloatTween DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);

        public static ColorTween DOFade(this Graphic target, float endValue, float duration)
            => DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static FloatTween DOFillAmount(this Image target, float endValue, float duration)
            => DOTween.To(() => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration).SetTarget(target);
    }
}
