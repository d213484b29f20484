using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The A/B test flags of this player's cohort, set on the boot scene's handler. It is kept
    /// across scenes; isInit turns true once its flags are read in Awake. The defaults are the
    /// ordinary game (every test off).
    /// </summary>
    public class ABTestHandler : MonoBehaviour
    {
        public static ABTestHandler instance;
        public static bool isInit;

        /// <summary>Camera set farther back from the racers.</summary>
        public bool CAM_FARTHER;
        /// <summary>Shorter end sequence when the opponent finished first.</summary>
        public bool DEFEAT_FASTER;
        /// <summary>Drawing-door obstacle portions in the levels.</summary>
        public bool DRAWING_OBSTACLE;
        /// <summary>Wider camera field of view.</summary>
        public bool FOV_BIGGER;
        /// <summary>Rewarded-video button to skip a level.</summary>
        public bool RV_SKIP_LEVEL;
        /// <summary>Rewarded-video bonus offered before the start.</summary>
        public bool RV_START;
        /// <summary>Coin mini-game on the drawing board at the start.</summary>
        public bool START_MINIGAME;
        /// <summary>Level selector button and menu.</summary>
        public bool UI_LEVEL_MANAGER;
        /// <summary>Timed bonus events (gold, speed, free skin).</summary>
        public bool UI_TEMPORARY_EVENTS;

        private void Awake()
        {
            // A reloaded boot scene brings a second handler: the first one, with its flags, stays.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            isInit = true;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
                isInit = false;
            }
        }

        /// <summary>
        /// Sends the cohort's flags to analytics, before the first level loads.
        /// </summary>
        public void UpdateCohort()
        {
            VoodooSauce.TrackCustomEvent("ABTestCohort", new Dictionary<string, object>
            {
                { "CAM_FARTHER", CAM_FARTHER }, { "DEFEAT_FASTER", DEFEAT_FASTER }, { "DRAWING_OBSTACLE", DRAWING_OBSTACLE },
                { "FOV_BIGGER", FOV_BIGGER }, { "RV_SKIP_LEVEL", RV_SKIP_LEVEL }, { "RV_START", RV_START },
                { "START_MINIGAME", START_MINIGAME }, { "UI_LEVEL_MANAGER", UI_LEVEL_MANAGER }, { "UI_TEMPORARY_EVENTS", UI_TEMPORARY_EVENTS }
            });
        }
    }
}
