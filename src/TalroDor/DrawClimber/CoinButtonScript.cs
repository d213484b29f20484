/*
 * Acts as a one-shot floor button. The first collision with a collider tagged Player sinks it by
 * yShift over half a second. When that collider belongs to a Player whose GetIsPlayer is true, it
 * also spawns a coin, collects it at once and plays three coin effects.
 */
using UnityEngine;
using DG.Tweening; // including DOTWeen :p

namespace TalroDor.DrawClimber
{
    public class CoinButtonScript : MonoBehaviour
    {
        public float yShift = -1.0f;

        private bool _activated;

        private void OnCollisionEnter(Collision collision)
        {
            // Latches after the first Player hit, so later bounces never press the button again or
            // pay out again.
            if (_activated)
            {
                return;
            }
            if (collision.collider.CompareTag("Player"))
            {
                _activated = true;
                transform.DOLocalMoveY(yShift, 0.5f).SetRelative();
                Player player = collision.collider.gameObject.GetComponentInParent<Player>();
                if (player != null && player.GetIsPlayer())
                {
                    TalroDor.Internal.UI.RewardManager.SpawnCoin(transform.position,
                                                                    Quaternion.identity,
                                                                    transform).OnCollect();
                    AAPoolManager.instance.SpawnCoinCollectedFX(transform, transform.position, 3);
                }
            }
        }
    }

}
