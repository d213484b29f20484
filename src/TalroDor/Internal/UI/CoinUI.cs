using System;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Pooled UI coin: DOScale pops it in near the start, DOMove flies it to the target, where it
    /// hides and counts as completed. Each coin's index staggers its start.
    /// </summary>
    public class CoinUI : PooledPrefabMonobehavior
    {
        [SerializeField] private float spawnRadius = 100f;
        [SerializeField] private float scaleDuration = 0.3f;
        [SerializeField] private float moveDuration = 0.6f;
        [SerializeField] private float delayPerIndex = 0.03f;

        public bool IsMoving;
        public bool isCompleted;

        /// <summary>
        /// Without forceStartPos the coin starts at a random point within spawnRadius of startT.
        /// </summary>
        public void DOScale(RectTransform startT, RectTransform targetT, int index, Action callback, bool forceStartPos)
        {
            IsMoving = false;
            isCompleted = false;
            Vector3 offset = forceStartPos ? Vector3.zero : (Vector3)(UnityEngine.Random.insideUnitCircle * spawnRadius);
            transform.position = startT.position + offset;
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, scaleDuration).SetDelay(index * delayPerIndex).SetEase(Ease.OutBack)
                .OnComplete(() => callback?.Invoke());
        }

        public void DOMove(RectTransform startT, RectTransform targetT, int index, Action callback)
        {
            IsMoving = true;
            transform.DOMove(targetT.position, moveDuration).SetDelay(index * delayPerIndex).SetEase(Ease.InQuad)
                .OnComplete(() =>
                {
                    IsMoving = false;
                    isCompleted = true;
                    gameObject.SetActive(false);
                    callback?.Invoke();
                });
        }
    }
}
