using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Trigger at the end of the last portion. Each racer crosses it once; the first of the two
    /// over the line is marked finishedFirst.
    /// </summary>
    public class FinishingLine : MonoBehaviour
    {
        [SerializeField] private AAGameEventBool onFinishLineReached;

        private void OnTriggerEnter(Collider other)
        {
            PlayerBase racer = other.GetComponentInParent<PlayerBase>();
            if (racer == null || racer.hasEnteredFinishingLine)
            {
                return;
            }
            racer.hasEnteredFinishingLine = true;
            PlayerBase rival = racer.GetIsPlayer() ? GameManager.instance.opponent : GameManager.instance.player;
            racer.finishedFirst = !(rival && rival.hasEnteredFinishingLine);
            onFinishLineReached.Raise(racer.GetIsPlayer());
        }
    }
}
