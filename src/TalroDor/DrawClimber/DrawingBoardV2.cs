/*
 * Drawing checkpoint that watches one racer by position instead of a trigger. OnRaceStarted picks
 * the player or the opponent from the enclosing Level, and Update fires once that racer's x passes
 * TriggerPosition. Only player-side boards choose and show a shape, on the board or the warning
 * renderer depending on CAM_FARTHER. A failed drawing re-raises the same shape; a passing one
 * calls DoComplete, which opens the door and turns the panel outline green. Nothing happens before
 * OnRaceStarted, since _player stays null until then.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class DrawingBoardV2 : MonoBehaviour
    {
        public enum State
        {
            Inactive,
            PlayerEntered,
            Done,
        }

        public Spline SplineToReproduce;
        public AAGameEventSplineBool OnPlayerReachedDrawingBoard;
        public Collider DoorPivot;
        public Animator DoorAnim;
        public Transform TriggerPosition;
        public Transform InformationPanel;
        public Renderer InformationPanelOutline;
        public LineRendererFromSpline BoardLineRenderer;
        public LineRendererFromSpline WarningLineRenderer;

        State _currentState = State.Inactive;

        Sequence _anim;
        Spline _currentSpline;
        Level _level;
        PlayerBase _player;

        float _initialPanelPosition;

        public void OnRaceStarted() {
            _initialPanelPosition = InformationPanel.transform.position.x;
            _level = GetComponentInParent<Level>();
            if (_level.GetIsPlayer()) {
                _player = GameManager.instance.player;
                // The panel is hidden when CAM_FARTHER is on, and ChooseSpline then draws the
                // shape on the board renderer instead.
                InformationPanel.gameObject.SetActive(!ABTestHandler.instance.CAM_FARTHER);
                ChooseSpline();
            } else {
                _player = GameManager.instance.opponent;
                InformationPanel.gameObject.SetActive(false);
            }

            // With no racer to watch, the board switches itself off, which also stops Update from
            // polling.
            if(_player == null) {
                this.gameObject.SetActive(false);
            }
        }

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

            if (ABTestHandler.instance.CAM_FARTHER) {
                BoardLineRenderer.Spline = _currentSpline;
                BoardLineRenderer.Draw();
            } else {
                WarningLineRenderer.Spline = _currentSpline;
                WarningLineRenderer.Draw();
            }
        }

        /// <summary>
        /// Called from Update only while Inactive; both branches move the state on, so this runs at
        /// most once per board.
        /// </summary>
        void OnPlayerReachedPosition() {
            if (_player.GetIsPlayer()) {
                DoPlayerEntered(_player);
            } else {
                DoorAnim.Play("DrawingComplete");
                DoComplete();
            }
        }

        public void OnDrawStarted() {
            if(_currentState == State.PlayerEntered) {
                DoorAnim.SetTrigger("Draw");
            }
        }

        public void DoPlayerEntered(PlayerBase racer) {
            DoorAnim.SetTrigger("Start");
            GameManager.instance.RedoDrawTextAnim();
            DoorPivot.enabled = true;
            _currentState = State.PlayerEntered;

            OnPlayerReachedDrawingBoard.Raise(_currentSpline, racer.GetIsPlayer());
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

            if (!isGood) {
                // The same shape is raised again for another attempt; no new one is chosen and
                // time scale is not touched here.
                OnPlayerReachedDrawingBoard.Raise(_currentSpline, true);
                return;
            }

            if(_anim != null && _anim.IsActive()) {
                _anim.Kill(false);
            }
            DoComplete();
        }

        public void DoComplete() {

            var seq = DOTween.Sequence();

            // Additive door swing about local Y, -110, +30, -20 and +10 between 0.5 s and 1.3 s,
            // leaving it 90 degrees open.
            seq.Insert(0.5f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, -110f, 0f), 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack))
                .Insert(0.8f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, 30f, 0f), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(1.0f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, -20f, 0f), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(1.2f, DoorPivot.transform.DOLocalRotate(new Vector3(0f, 10f, 0f), 0.1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));

            DoorPivot.enabled = false;
            InformationPanelOutline.material.color = Color.green;
            _currentState = State.Done;
        }

        // --------------------
        // PRIVATE METHODS

        void Update() {
            switch (_currentState) {
                case State.Inactive: {
                        // Only world x is compared, so the board fires as soon as the racer is at
                        // or past the trigger point, whatever its height.
                        if (_player != null && _player.transform.position.x >= TriggerPosition.position.x) {
                            OnPlayerReachedPosition();
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
