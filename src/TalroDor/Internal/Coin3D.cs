/*
 * A pooled coin pickup that spins while active and is collected when a collider on the Player or
 * Spline layer enters its trigger. OnSpawned caches the two layer indices and re-arms the coin. A
 * trigger hit goes through OnPicked to OnCollect, which raises the collect event, plays feedback,
 * shows floating text and returns the coin to the pool. The isCollected flag blocks a second
 * collection until OnSpawned or OnDisable clears it.
 */
using System;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Sound;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal
{
    public class Coin3D : RewardPrefab
    {
        /// <summary>
        /// Makes sure a coin is counted once, even when several player or arm colliders touch it in
        /// the same pickup.
        /// </summary>
        private bool isCollected = false;

        public GameObject particlesGO;

        public AAGameEvent onCollectCoinEvent;

        [HideInInspector]
        private Tweener tween;
        private Sequence sequence;

        private int layerPlayer;
        private int layerArms;

        public override void OnSpawned()
        {
            // The layer indices are looked up again on each spawn and compared in OnTriggerEnter.
            // NameToLayer returns -1 for an unknown layer name.
            layerPlayer = LayerMask.NameToLayer("Player");
            layerArms = LayerMask.NameToLayer("Spline");
            isCollected = false;
            base.OnSpawned();
            gameObject.SetActive(true);
            // Detaching with worldPositionStays keeps the coin where it was spawned but frees it
            // from the spawner's transform.
            transform.SetParent(null, true);
        }

        public override void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == layerPlayer || other.gameObject.layer == layerArms)
            {
                // The pickup sound plays only when canHapticLONG is true, but the coin is
                // collected either way.
                if (HapticHelper.canHapticLONG)
                {
                    SoundManager.PlayFX("SOUND COIN");
                }
                OnPicked();
            }
        }

        public override void OnPicked()
        {
            OnCollect();
        }

        public override void OnCollect(int index = 0, Action callback = null)
        {
            if (isCollected) return;
            isCollected = true;

            onCollectCoinEvent.Raise();

            HapticHelper.MediumImpact();
            // Only the floating text depends on the gold bonus event, showing +2 instead of +1.
            // The raised event carries no amount.
            if (TemporaryEventsManager.Instance.IsEventActif(TemporaryEventType.GOLD_BONUS))
            {
                AAPoolManager.instance.SpawnTextInGame("+2", transform.position, Quaternion.identity);
            }
            else
            {
                AAPoolManager.instance.SpawnTextInGame("+1", transform.position, Quaternion.identity);
            }
            ReturnToPool();
        }

        public void StartRotation()
        {
            transform.rotation = Quaternion.identity;
            transform.localScale = Vector3.one;

            // Incremental looping adds another 360 degrees every second, so the spin never snaps
            // back. OnDisable kills it.
            transform.DOLocalRotate(360 * Vector3.up, 1f, RotateMode.FastBeyond360).
                SetEase(Ease.Linear).
                SetLoops(-1, LoopType.Incremental);
        }

        private void OnEnable()
        {
            StartRotation();
            particlesGO.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Kills the endless spin so it does not keep running on an inactive pooled coin.
            // OnEnable starts a fresh spin.
            transform.DOKill();
            isCollected = false;
        }

        /// <summary>
        /// Raises the collect event and returns the coin to the pool like OnCollect does, but it
        /// skips the isCollected guard, the haptics and the floating text.
        /// </summary>
        private void DestroyCoin()
        {
            onCollectCoinEvent.Raise();
            
            transform.DOKill();

            sequence?.Kill();

            ReturnToPool();
        }
    }
}
