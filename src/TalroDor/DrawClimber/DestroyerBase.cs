/*
 * Deactivates whatever enters its trigger and chooses what to switch off. A collider on the
 * PORTION_END_POSITION layer takes down its parent LevelPortion. Otherwise, a collider with an
 * attached Rigidbody takes down the Rigidbody's object, and anything else only its own object.
 * Each entry is logged twice, once as a log and once as a warning.
 */
using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class DestroyerBase : AAMonoBehaviour
    {
        /// <summary>
        /// Stays 0, the Default layer index, until Start runs. If the layer name is undefined,
        /// NameToLayer gives -1 and the first branch never matches.
        /// </summary>
        int PORTION_END_POSITION;

        void Start()
        {
            PORTION_END_POSITION = LayerMask.NameToLayer("PORTION_END_POSITION");
        }

        internal virtual void OnTriggerEnter(Collider other)
        {
            Debug.Log("********** DESTROYER " + name + " ********** OnTriggerEnter with : " + other.name + " ********** DESTROYER " + name + " **********");
            Debug.LogWarning("********** DESTROYER " + name + " ********** OnTriggerEnter with : " + other.name + " ********** DESTROYER " + name + " **********");

            // DRAW CLIMBER
            if (other.gameObject.layer == PORTION_END_POSITION)
            {
                LevelPortion portion = other.GetComponentInParent<LevelPortion>();
                // Without a LevelPortion parent, it falls through to the Rigidbody and plain
                // cases.
                if (portion)
                {
                    portion.gameObject.SetActive(false);
                    return;
                }
            }

            // DRAW CLIMBER
            if (other.attachedRigidbody)
            {
                other.attachedRigidbody.gameObject.SetActive(false);
                return;
            }

            other.gameObject.SetActive(false);
        }
    }
}
