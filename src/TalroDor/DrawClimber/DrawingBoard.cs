/*
 * Runs a drawing checkpoint. When a racer touches the trigger, the human player is held at the
 * board while the game almost freezes, and a computer racer just gets the door opened.
 * ChooseSpline makes a private copy of the shape and shows it on the board. DoPlayerEntered raises
 * that shape through OnPlayerReachedDrawingBoard, swings the camera in and enters the state that
 * Update keeps slowed down. OnDrawingDone either picks and raises a new shape on failure, or
 * restores the camera and time scale and calls DoComplete.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class DrawingBoard : MonoBehaviour
    {
        /// <summary>
        /// State only moves forward: entry is accepted only from Inactive and drawing results only
        /// while PlayerEntered, so Done makes later triggers and callbacks do nothing.
        /// </summary>
        public enum State
        {
            Inactive,
            PlayerEntered,
            Done,
        }

        public Spline SplineToReproduce;
        public AAGameEventSplineBool OnPlayerReachedDrawingBoard;
        public Transform CameraTargetPoint;
        public Transform CameraPosition;
        public Collider DoorPivot;
        public Animator DoorAnim;
        public Transform PlayerPos;
        public LineRendererFromSpline LineRenderer;
        Vector3 CameraEnterPosition = new Vector3(-1.5f, 3.5f, 5.3f);

        State _currentState = State.Inactive;
        Vector3 _initialCameraPosition;
        Vector3 _initialCameraRotation;

        Sequence _anim;
        Spline _currentSpline;

        void Start() {
            ChooseSpline();
        }

        /// <summary>
        /// Destroys the previous clone first so retries don't pile up children, then clones the
        /// fixed SplineToReproduce or a random shape under this board. Only the clone is ever
        /// destroyed, never the source.
        /// </summary>
        void ChooseSpline() {
            if (_currentSpline != null) {
                Destroy(_currentSpline.gameObject);
            }

            if (SplineToReproduce == null) {
                _currentSpline = PlayerSplineAnalyser.Instance.GetRandomSpline();
            } else {
                _currentSpline = SplineToReproduce;
            }
            _currentSpline = Instantiate(_currentSpline, this.transform);

            LineRenderer.Spline = _currentSpline;
            LineRenderer.Draw();
        }

        void OnTriggerEnter(Collider other) {
            if(_currentState != State.Inactive) {
                return;
            }

            if (other.CompareTag("Player")) {
                PlayerBase racer = other.gameObject.GetComponentInParent<PlayerBase>();

                if (racer != null) {
                    if (racer.GetIsPlayer()) {
                        DoPlayerEntered(racer);
                    } else {
                        // A computer racer skips drawing: the door jumps to its finished animation
                        // and opens at once.
                        DoorAnim.Play("DrawingComplete");
                        DoComplete();
                    }
                }
            }
        }

        public void OnDrawStarted() {
            if(_currentState == State.PlayerEntered) {
                DoorAnim.SetTrigger("Draw");
            }
        }

        public void DoPlayerEntered(PlayerBase racer) {
            // Moves the racer onto the board's x while keeping its y and z.
            Vector3 position = racer.transform.position;
            position.x = PlayerPos.position.x;
            racer.transform.position = position;
            DoorAnim.SetTrigger("Start");
            GameManager.instance.RedoDrawTextAnim();
            DoorPivot.enabled = true;
            _currentState = State.PlayerEntered;

            OnPlayerReachedDrawingBoard.Raise(_currentSpline, racer.GetIsPlayer());

            var cam = GameManager.instance.smoothLookAt;
            _initialCameraRotation = cam.transform.localEulerAngles;
            _initialCameraPosition = cam.transform.localPosition;

            // SetUpdate(true) runs this on unscaled time; at the 0.0001 time scale set in Update,
            // a scaled 0.9 s move would take about 9000 s.
            _anim = DOTween.Sequence();
            _anim.Insert(0f, cam.transform.DOMove(CameraPosition.position, 0.9f, false).SetEase(Ease.OutQuad))
                .SetUpdate(true);
            GameManager.instance.smoothLookAt.enabled = true;
            GameManager.instance.smoothLookAt.target = CameraTargetPoint;
            GameManager.instance.smoothLookAt.speed = 75000f;
        }

        public void OnDrawingDone(Spline s, bool isGood) {
            if(_currentState != State.PlayerEntered) {
                return;
            }

            if(isGood) {
                DoorAnim.SetTrigger("Done");
            }else {
                DoorAnim.SetTrigger("Fail");
            }

            // A failed attempt stays in PlayerEntered: a fresh shape is chosen and raised again as
            // the player's, so drawing restarts at once.
            if (!isGood) {
                ChooseSpline();
                OnPlayerReachedDrawingBoard.Raise(_currentSpline, true);
                return;
            }

            if(_anim != null && _anim.IsActive()) {
                _anim.Kill(false);
            }
            _anim = DOTween.Sequence();
            _anim.Insert(0f, GameManager.instance.smoothLookAt.transform.DOLocalMove(_initialCameraPosition, 1f))
                .Insert(0f, GameManager.instance.smoothLookAt.transform.DOLocalRotate(_initialCameraRotation, 1f))
                .SetUpdate(true);
            GameManager.instance.smoothLookAt.enabled = false;
            GameManager.instance.smoothLookAt.target = null;
            GameManager.instance.smoothLookAt.speed = 1f;
            // Restored before DoComplete, whose door tweens use scaled time and would barely move
            // at 0.0001.
            Time.timeScale = 1f;

            DoComplete();
        }

        public void DoComplete() {

            // Four additive turns about local Y: -110 at 0.5 s with overshoot, then +30, -20 and
            // +10, ending at 1.3 s; the door ends 90 degrees open after a small wobble.
            var seq = DOTween.Sequence();

            seq.Insert(0.5f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, -110f, 0f), 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack))
                .Insert(0.8f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, 30f, 0f), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(1.0f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, -20f, 0f), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(1.2f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, 10f, 0f), 0.1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));

            DoorPivot.enabled = false;
            _currentState = State.Done;
        }

        // --------------------
        // PRIVATE METHODS

        private void Update() {
            // Re-applied every frame so anything restoring timeScale during drawing is overridden;
            // a passing drawing restores it in OnDrawingDone.
            if(_currentState == State.PlayerEntered) {
                Time.timeScale = 0.0001f;
            }
        }
    }
}
