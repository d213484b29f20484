/*
 * Stores a level portion with a list of recorded times and exposes their mean as chrono.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.DrawClimber;

namespace TalroDor.Internal
{
    /// <summary>
    /// Le data du niveau
    /// A USAGE STRICTEMENT INTERNE !!!
    /// A USAGE STRICTEMENT INTERNE !!!
    /// </summary>
    public class PortionDataSOBase : ScriptableObject
    {
        [SerializeField]
        public LevelPortion portion;

        [SerializeField]
        public List<float> chronos = new List<float>();
        /// <summary>
        /// Averages the list: [10, 14] gives 12, and an empty list gives 0 without dividing by
        /// zero.
        /// </summary>
        public float chrono
        {
            get
            {
                float total = 0;

                for (int i = 0; i < chronos.Count; i++)
                {
                    total += chronos[i];
                }

                if (chronos.Count > 0)
                {
                    return total / chronos.Count;
                }

                return total;
            }
        }

    }
}
