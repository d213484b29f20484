/*
 * Flashes the drawing plane's material on each drawing result: green and back to white on success,
 * red with a scale punch on failure.
 */
using UnityEngine;
using TalroDor.Internal.Spline;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class DrawingPlaneAnimationsHandler : MonoBehaviour
    {
        public Material PlaneMat;

        Renderer _renderer;
        Sequence _anim;

        int Vibrato = 10;
        float Elasticity = 1f;
        float Power = 0.1f;
        Vector3 _defaultScale;

        private void Awake() {
            _renderer = GetComponent<Renderer>();
            _defaultScale = transform.localScale;
            // Reading material after assigning PlaneMat gives this renderer its own instance,
            // tinted white as the colour every flash returns to.
            if (_renderer != null && PlaneMat != null) {
                _renderer.material = PlaneMat;
                _renderer.material.color = Color.white;
            }
        }

        public void OnDrawingFail() {
            // A running flash is jumped to its end first, so colour and scale start from white and
            // the default size instead of stacking.
            if (_anim != null && _anim.IsActive()) {
                _anim.Complete(true);
            }

            _anim = DOTween.Sequence();
            // Red over 0.3 s, white again by 0.6 s, with a 0.5 s punch of 10% of the default
            // scale; unscaled updates keep it moving while time scale is near zero.
            _anim.Insert(0f, _renderer.material.DOColor(Color.red, 0.3f).SetEase(Ease.OutBack))
                .Insert(0.3f, _renderer.material.DOColor(Color.white, 0.3f).SetEase(Ease.InBack))
                .Insert(0, _renderer.transform.DOPunchScale(_defaultScale * Power, 0.5f, Vibrato, Elasticity))
                .AppendCallback( () => _renderer.transform.transform.localScale = _defaultScale)
                .SetUpdate(true);
        }

        public void OnDrawingPass() {
            if (_anim != null && _anim.IsActive()) {
                _anim.Complete(true);
            }

            _anim = DOTween.Sequence();
            _anim.Insert(0f, _renderer.material.DOColor(Color.green, 0.3f).SetEase(Ease.OutBack))
                .Insert(0.3f, _renderer.material.DOColor(Color.white, 0.3f).SetEase(Ease.InBack))
                .SetUpdate(true);
        }

        public void OnDrawingDone(Spline s, bool success) {
            if(_renderer == null) {
                return;
            }

            if (success) {
                OnDrawingPass();
            } else {
                OnDrawingFail();
            }
        }
    }
}
