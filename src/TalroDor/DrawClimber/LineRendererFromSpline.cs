/*
 * Draws a spline as a flat line. Draw samples it, centres the points and writes them to
 * LineRenderer, and Hide stops any pulse and switches the line off. With Animated set, a looping
 * unscaled tween drives SetGradientAlpha so the line's alpha pulses.
 */
using UnityEngine;
using TalroDor.Internal.Spline;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class LineRendererFromSpline : MonoBehaviour
    {
        public Spline Spline;
        public LineRenderer LineRenderer;
        public bool Animated;

        float _minAlpha = 0.4f;
        float _maxAlpha = 0.9f;

        Tween _anim;
        float _animProgress;

        public void Hide() {
            if(_anim != null) {
                _anim.Kill(false);
            }
            _anim = null;
            LineRenderer.gameObject.SetActive(false);
        }

        public void Draw() {
            LineRenderer.gameObject.SetActive(true);
            var pos = SplinesAnalysisUtility.Get2DSampleFromSpline(Spline, 20);
            float minX, maxX, minY, maxY;
            SplinesAnalysisUtility.GetExtremsFromArray(pos, out minX, out maxX, out minY, out maxY);
            // Centres the shape on its bounding box.
            var center = new Vector3((maxX + minX) / 2, (maxY + minY) / 2);
            var offset = Vector3.zero;
            var points = new Vector3[pos.Count];
            for (int i = 0; i < pos.Count; i++) {
                points[i] = new Vector3(pos[i].x, pos[i].y, 0f) - center + offset;
            }

            LineRenderer.positionCount = points.Length;
            LineRenderer.SetPositions(points);
            if (Animated) {
                // The old pulse is killed so repeated Draw calls never run two tweens on one
                // gradient.
                if(_anim != null) {
                    _anim.Kill(false);
                }
                _animProgress = 0f;
                _anim = DOTween.To(GetGradientAlpha, SetGradientAlpha, 2f, 1f).SetLoops(-1).SetEase(Ease.InOutQuad).SetUpdate(true);
            }
        }

        public float GetGradientAlpha() {
            return _animProgress;
        }

        public void SetGradientAlpha(float progress) {
            _animProgress = progress;
            var alpha = 0f;
            // Progress 0 to 1 fades alpha from 0.9 to 0.4 and 1 to 2 brings it back, so a loop
            // restart at 0 matches the end at 2; both 0.5 and 1.5 give 0.65.
            if(progress > 1f) {
                alpha = Mathf.Lerp(_minAlpha, _maxAlpha, progress - 1f);
            } else {
                alpha = Mathf.Lerp(_maxAlpha, _minAlpha, progress);
            }

            var grad = LineRenderer.colorGradient;
            // A single alpha key gives the whole line one alpha while the existing colour keys are
            // kept.
            grad.SetKeys(LineRenderer.colorGradient.colorKeys, new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0f) });
            LineRenderer.colorGradient = grad;
        }
    }
}
