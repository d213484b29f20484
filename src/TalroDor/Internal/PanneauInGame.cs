/*
 * Slows the game to half speed when the player enters a trigger and restores normal speed when
 * drawing stops. The trigger collider is disabled on the first player entry, so the slow-down
 * starts once. OnStopDrawing does nothing before that entry; afterwards it resets Time.timeScale
 * to 1 and disables the listed behaviours and this component.
 */
using UnityEngine;
using TalroDor.DrawClimber;

namespace TalroDor.Internal
{
    public class PanneauInGame : MonoBehaviour
    {
        public Collider collider;
        bool isEntered = false;
        public MonoBehaviour[] toDisableWhenStopSlowDown;

        private void OnTriggerEnter(Collider other)
        {
            print("other = " + other.name);
            if (!other.GetComponentInParent<PlayerBase>().GetIsPlayer()) { return; }
            isEntered = true;
            collider.enabled = false;
            StartSlowDown();
        }
        public void OnStopDrawing()
        {
            StopSlowDown();
        }
        public void StartSlowDown()
        {
            Time.timeScale = .5f;
        }
        public void StopSlowDown()
        {
            if (!isEntered) { return; }

            Time.timeScale = 1;

            foreach (MonoBehaviour m in toDisableWhenStopSlowDown)
            {
                m.enabled = false;
            }
            this.enabled = false;
        }
    }
}
