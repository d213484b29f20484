/*
 * Carries a player's rigidbody along a Bezier curve. A DOTween path tween moves the rabbit
 * transform through points sampled from the curve, and on each fixed step the body is pulled
 * toward the rabbit and given a velocity taken from the rabbit's step. A launch needs both the
 * player inside this trigger and a spring hit through OnSpringCollision, in either order. The two
 * static fields hold the active launcher for the player and for the opponent, so a new launch on
 * one side resets the previous launcher on that side. When the path ends, the velocity limits ramp
 * down to zero over 0.25 s and the static slot is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.SymmetryDrawing;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class PathLauncher : MonoBehaviour
    {
        [HideInInspector]
        public static PathLauncher pathLauncherPlayer;
        [HideInInspector]
        public static PathLauncher pathLauncherOpponent;

        public BezierCurve bezierCurve;
        private float duration = 1f;

        public float speed = 1f;
        public float lerp = 0.5f;
        public Transform rabbit;
        public float splinePrecision = 0.05f;
        public float changeCameraSpeedTo = 0.1f;
        public EaseType easingType = EaseType.Linear;

        private float splineLength;
        private int layerPlayer;

        public bool launched;
        private Tweener tween;
        private Tweener limitsTween;

        private PlayerBase playerBase;
        private bool isEntered;
        private bool hasTouched;

        public SpringLauncher springLauncher;
        private float cameraSmoothTransformDefaultSpeed = 0.1f;
        private Vector3 lastPosition;
        private Vector3 lastVelocity;
        private Vector3 newLimits;
        private bool launchAnimation;
        private Vector3 lastRabbitPos;

        private void Awake()
        {
            layerPlayer = LayerMask.NameToLayer("Player");
            splineLength = bezierCurve.GetCurveLength();

            if (speed > 0)
            {
                // Duration scales with curve length and inversely with speed, for example length
                // 30 at speed 1 gives 2 s and at speed 2 gives 1 s. If speed is zero or negative,
                // duration stays at 1 s.
                duration = splineLength / 15f / speed;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Contacts are ignored while the player is already inside, a launch is running, or a
            // tween still exists.
            if (isEntered || launched || tween != null) return;
            if (other.gameObject.layer == layerPlayer)
            {
                playerBase = other.gameObject.GetComponentInParent<PlayerBase>();
                if (playerBase == null) return;

                isEntered = true;
                // If the spring was hit before the player reached the trigger, the launch starts
                // here instead.
                if (hasTouched)
                {
                    OnSpringCollision();
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!isEntered) return;
            if (other.gameObject.layer == layerPlayer)
            {
                playerBase = other.gameObject.GetComponentInParent<PlayerBase>();
                if (playerBase == null) return;

                // Once isEntered is cleared, a later spring hit only records hasTouched and does
                // not launch.
                isEntered = false;
            }
        }

        /// <summary>
        /// Killing the tweens stops them without running their OnComplete callbacks. Clearing the
        /// three flags lets this launcher trigger again.
        /// </summary>
        private void ResetLauncher()
        {
            tween?.Kill();
            tween = null;

            limitsTween?.Kill();
            limitsTween = null;

            isEntered = false;
            launched = false;
            hasTouched = false;
        }

        /// <summary>
        /// Forces a launch without a trigger contact, using the playerBase stored by the last
        /// OnTriggerEnter or OnTriggerExit.
        /// </summary>
        public void ActivateNextLauncher()
        {
            isEntered = true;
            launched = false;
            OnSpringCollision();
        }

        public void OnSpringCollision()
        {
            // Set before the guard so that a spring hit arriving before the player enters is
            // remembered.
            hasTouched = true;
            if (!isEntered || launched) return;

            if (playerBase.GetIsPlayer())
            {
                if (pathLauncherPlayer != null)
                {
                    pathLauncherPlayer.ResetLauncher();
                }
                pathLauncherPlayer = this;
            }
            else
            {
                if (pathLauncherOpponent != null)
                {
                    pathLauncherOpponent.ResetLauncher();
                }
                pathLauncherOpponent = this;
            }

            launched = true;

            List<Vector3> curvePath = bezierCurve.CurveExtract(splinePrecision, true);
            if (bezierCurve.bezierNodes.Length > 0)
            {
                // The rabbit is snapped to the first node before the path starts, so the first
                // step's velocity is measured from there.
                rabbit.transform.position = bezierCurve.bezierNodes[0].transform.position;
            }
            // Zeroed so the player's motion from before the launch does not carry into the flight.
            playerBase.rigidBody.velocity = Vector3.zero;
            newLimits = new Vector3(-2.5f , 2.5f , 2.5f);
            lastPosition = playerBase.transform.position;
            lastRabbitPos = rabbit.transform.position;
            launchAnimation = false;
            // The camera follow speed is changed for the flight and set back to 0.1 in OnComplete.
            GameManager.instance.cameraSmoothTransform.positionSpeed = changeCameraSpeedTo;

            // Fixed updates keep the tween in step with physics, so MovePosition and the velocity
            // below are set once per physics step.
            tween = rabbit.DOPath(curvePath.ToArray(), duration, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(CustomEase)
                .SetUpdate(UpdateType.Fixed, false)
                .OnUpdate(() =>
                {
                    playerBase.ChangeVelocityLimits(newLimits);
                    // With lerp 0.5 the body covers half the remaining gap to the rabbit on each
                    // step.
                    playerBase.rigidBody.MovePosition(Vector3.Lerp(playerBase.rigidBody.position, rabbit.position, lerp));
                    lastVelocity = (rabbit.position - lastRabbitPos);
                    lastPosition = playerBase.transform.position;
                    // Velocity is the rabbit's displacement divided by the step time, for example
                    // 0.1 units over a 0.02 s step gives 5 units per second. The Max guards
                    // against a zero step.
                    playerBase.rigidBody.velocity = lastVelocity * (1f / Mathf.Max(Time.fixedDeltaTime, 1e-07f));
                    lastRabbitPos = rabbit.position;
                    if (!launchAnimation)
                    {
                        // The spring animation plays once, on the first update of the flight.
                        springLauncher.LaunchAnimation();
                        launchAnimation = true;
                    }
                })
                .OnComplete(() =>
                {
                    GameManager.instance.cameraSmoothTransform.positionSpeed = cameraSmoothTransformDefaultSpeed;
                    playerBase.ChangeVelocityLimits(newLimits);
                    float timer = 0.25f;

                    // Must run before limitsTween is assigned, since ResetLauncher kills
                    // limitsTween and would stop the new ramp.
                    ResetLauncher();

                    limitsTween = DOTween.To(() => newLimits, x => newLimits = x, new Vector3(0, 0, 0), timer)
                        .SetEase(Ease.Linear)
                        .SetUpdate(UpdateType.Fixed, false)
                        .OnUpdate(() =>
                        {
                            playerBase.ChangeVelocityLimits(newLimits);
                        })
                        .OnComplete(() =>
                        {
                            if (playerBase.GetIsPlayer())
                            {
                                if (pathLauncherPlayer == this)
                                {
                                    pathLauncherPlayer = null;
                                }
                            }
                            else
                            {
                                if (pathLauncherOpponent == this)
                                {
                                    pathLauncherOpponent = null;
                                }
                            }
                        });
                });
        }

        private void OnDestroy()
        {
            playerBase = null;
            ResetLauncher();
        }

        /// <summary>
        /// Custom ease for DOTween that turns elapsed time into a 0 to 1 fraction and passes it
        /// through the chosen easing curve.
        /// </summary>
        public float CustomEase(float time, float duration, float overshootOrAmplitude, float period)
        {
            return Easing.Ease(easingType, 0f, 1f, time / duration);
        }
    }
}
