/*
 * Keeps no state between calls. Each enter or exit does a linear scan of TriggerTags, so an empty
 * array never fires and duplicate entries are harmless.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Invokes the given UnityEvents when a collider with one of the configured tags enters or exits the trigger
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class Trigger : MonoBehaviour
    {
        /// <summary>
        /// Must not be null, because the scan reads Length without a check.
        /// </summary>
        public string[] TriggerTags;
        public UnityEvent OnEnter;
        public UnityEvent OnExit;

        private void OnTriggerEnter(Collider other)
        {
            if (CheckForTriggerTag(TriggerTags, other.tag))
            {
                OnEnter?.Invoke();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (CheckForTriggerTag(TriggerTags, other.tag))
            {
                OnExit?.Invoke();
            }
        }

        /// <summary>
        /// String == is ordinal and case-sensitive, so "Player" does not match "player". The scan
        /// returns at the first hit.
        /// </summary>
        private static bool CheckForTriggerTag(string[] triggerTags, string tag)
        {
            for (int index = 0; index < triggerTags.Length; index++)
            {
                if (triggerTags[index] == tag)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
