/*
 * Acts as a spring pad. A collision from a Player- or Spline-layer object with a PlayerBase above
 * it reports the hit to the linked PathLauncher and plays a jump sound. The PathLauncher then
 * calls LaunchAnimation back when its flight begins.
 */
using DG.Tweening;
using TalroDor.Internal.Sound;
using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber {
	public class SpringLauncher : MonoBehaviour {
		public Transform top;
		public Transform spring;
		public Collider collider;

		private int layerPlayer;
		private int layerSpline;
		public PathLauncher pathLauncher;

		private void Awake () {
			layerPlayer = LayerMask.NameToLayer ("Player");
			layerSpline = LayerMask.NameToLayer("Spline");

			if (pathLauncher == null)
			{
				pathLauncher = GetComponentInParent<PathLauncher>();
			}
		}

		private void OnCollisionEnter(Collision other)
		{
			if (other.collider.gameObject.layer == layerPlayer || other.collider.gameObject.layer == layerSpline)
			{
				PlayerBase playerBase = other.gameObject.GetComponentInParent<PlayerBase>();
				if (playerBase == null) return;
				pathLauncher.OnSpringCollision();

				SoundManager.PlayFX("SOUND JUMP");
			}
		}

		public void LaunchAnimation()
	    {
			HapticHelper.MediumImpact();

			// The collider stays off during the 0.25 s upswing and is enabled again when the top
			// begins its 1 s return.
			collider.enabled = false;

			// Killing earlier tweens and resetting the local position makes a repeated launch
			// start again from the rest pose.
			top.DOKill ();
			top.localPosition = new Vector3 (0f, 0.5f, 0f);
			top.DOLocalMoveY (2.5f, 0.25f).SetEase(Ease.OutBack).OnComplete (() => {
				top.DOLocalMoveY (0.5f, 1f).SetEase(Ease.Linear);
				collider.enabled = true;
			});

			spring.DOKill ();
			spring.DOScaleY (1f, 0.25f).SetEase (Ease.OutBack).OnComplete (() => {
				spring.DOScaleY (0.45f, 1f).SetEase (Ease.Linear);
			});
		}
	}
}
