/*
 * Places the camera rig from shared position, rotation and scale values on Awake, then adjusts it
 * in Start according to two A/B test flags, either shrinking scale and widening field of view or
 * pulling the camera back to watch a point below the player. The game-over handler clears the
 * smooth-follow target. On a competence upgrade it plays a shrink-and-restore scale tween and
 * raises a completion event. The `isAnimating` flag is shared between Start's branch choice and
 * the upgrade method so that a second scale tween cannot start while one runs.
 */
using TalroDor.Internal;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using SOEvent = TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{
    public class MainCameraParent : IMainCameraParent
    {
        [SerializeField] private GlobalVector3 cameraPosition;
        [SerializeField] private GlobalVector3 cameraRotation;
        [SerializeField] private GlobalFloat cameraScale;
        [SerializeField] private SmoothTransformConstraint smoothTransform;
        [SerializeField] private SmoothLookAtConstraint smoothLookat;
        [SerializeField] private SOEvent.AAGameEvent OnAnimCamUpgradeUICompleted;
        [SerializeField] private Camera cam;
        /// <summary>
        /// Scale factor restored after the upgrade tween: 1 by default, 0.7 when FOV_BIGGER is set.
        /// Example: cameraScale 2 with FOV_BIGGER restores to 1.4.
        /// </summary>
        private float ratioScaleCam = 1;

        private Vector3 localRotation;
        private bool isAnimating;
        
        private void Awake()
        {
            // Look-at starts disabled and only the CAM_FARTHER branch of Start turns it back on.
            this.smoothLookat.target = null;
            this.smoothLookat.enabled = false;
            this.transform.localPosition = this.cameraPosition.value;
            this.transform.localRotation = Quaternion.Euler(this.cameraRotation.value);
            this.transform.localScale = Vector3.one * this.cameraScale.value;
        }

        private void Start()
        {
            this.ratioScaleCam = 1;
            // FOV_BIGGER is tested first, so if both flags are set only its branch runs.
            if (ABTestHandler.instance.FOV_BIGGER)
            {
                this.transform.localScale *= 0.7f;
                this.cam.fieldOfView *= 1.2f;
                this.ratioScaleCam = 0.7f;
            }else if (ABTestHandler.instance.CAM_FARTHER)
            {
                this.transform.localScale *= 1f;
                this.cam.fieldOfView *= 1.1f;
                // The 0.3 ratio is never read by the upgrade tween, because the CAM_FARTHER path
                // in OnUpgradeCompetence skips scaling.
                this.ratioScaleCam = 0.3f;
                cam.transform.localPosition = new Vector3(-2, 5, -11);

                // Needs a Player in the scene at Start.
                var player = FindObjectOfType<Player>().transform;
                var targetCamGo = new GameObject("Target Cam ABTEST CAM_FARTHER");
                targetCamGo.transform.SetParent(player,true);
                // Parenting to the player makes the look-at point follow it, 7 units below its
                // origin.
                targetCamGo.transform.localPosition = - 7 *Vector3.up;
                this.smoothLookat.target = targetCamGo.transform;
                this.smoothLookat.enabled = true;
                this.smoothTransform.positionSpeed = 0.4f;
            }
        }

        public override void OnGameManagerStarted()
        {
            base.OnGameManagerStarted();
        }

        public override void OnGameHasStarted(bool isStarted)
        {
            base.OnGameHasStarted(isStarted);
        }

        public override void OnFeverStart()
        {
            base.OnFeverStart();
        }

        public override void OnFeverEnd()
        {
            base.OnFeverEnd();
        }

        public override void OnGameOver()
        {
            // Clearing the target stops the rig from following once the game ends.
            this.smoothTransform.target = null;
            base.OnGameOver();
        }

        public override void OnSuccess()
        {
            base.OnSuccess();
        }

        public override void OnClickedStartButton()
        {
            base.OnClickedStartButton();
        }

        public override void OnClickedNextButton()
        {
            base.OnClickedNextButton();
        }

        public void OnUpgradeCompetence(string _competenceUpgraded)
        {

            // In this mode the upgrade event is raised after a one-second delay, with no
            // isAnimating check.
            if (ABTestHandler.instance.CAM_FARTHER)
            {
                this.isAnimating = true;
                DOVirtual.DelayedCall(1, () =>
                {
                    this.OnAnimCamUpgradeUICompleted.Raise();
                    this.isAnimating = false;
                });
            }else if(isAnimating == false)
            {
                this.isAnimating = true;
                // SetUpdate(true) runs the tweens on unscaled time, so they still play while
                // Time.timeScale is zero.
                this.transform.DOScale(0.1f, 0.5f).SetUpdate(true).OnComplete(() =>
                {
                    this.transform.DOScale(this.ratioScaleCam * this.cameraScale.value , 0.5f).SetDelay(0.5f).SetUpdate(true).OnComplete(() =>
                    {
                        this.OnAnimCamUpgradeUICompleted.Raise();
                        
                        // Killing leftover tweens and then setting scale directly makes sure the
                        // final scale is exact.
                        this.transform.DOKill();
                        this.transform.localScale = this.ratioScaleCam * this.cameraScale.value * Vector3.one;
                        this.isAnimating = false;
                    });
                });
            }
        }
    }
} //namespace
