/*
 * Holds one level's timing data as a ScriptableObject and scores chrono-mode runs against it. The
 * reference time is the mean of a recorded level time and a portion time, and the second and third
 * targets sit 10% above and below it. UpdatePlayerTimeChronoOnLevelCompleted ranks a run and
 * stores the best time and newly reached targets in PlayerPrefs, under keys prefixed with the
 * asset's name. It also sends analytics events and raises two scriptable events with the result.
 * UpdateTimeForThisLevel must run after both inputs are set, since the targets read the cached
 * mean.
 */
using UnityEngine;
using TalroDor.DrawClimber;
using DG.Tweening;
using DG.Tweening.Plugins;

namespace TalroDor.Internal
{
    /// <summary>
    /// Le data du niveau
    /// A USAGE STRICTEMENT INTERNE !!!
    /// A USAGE STRICTEMENT INTERNE !!!
    /// </summary>
    public class LevelDatasSOBase : ScriptableObject
    {
        [SerializeField]
        public Level level;

        /// <summary>
        /// Cached reference time; only UpdateTimeForThisLevel writes it, so the targets keep their
        /// old values until it is called.
        /// </summary>
        [SerializeField]
        float TIME_FOR_THIS_LEVEL;

        [SerializeField]
        float _timeForThisLevel;
        [SerializeField]
        public System.Collections.Generic.List<float> timeForThisLevelLIST = new System.Collections.Generic.List<float>();

        [SerializeField]
        float timeForThisLevelPORTIONS;

        [SerializeField]
        SOEvent.AAGameEventIntBoolInt OnNewChronoBestTime;
        [SerializeField]
        SOEvent.AAGameEventBool OnLevelChronoModeCompleted;


        /// <summary>
        /// Mean of the two recorded times: 40 and 50 give 45. If one is still 0 the other is
        /// halved, e.g. 40 and 0 give 20.
        /// </summary>
        public void UpdateTimeForThisLevel()
        {
            TIME_FOR_THIS_LEVEL = 0.5f * (_timeForThisLevel + timeForThisLevelPORTIONS);
        }

        public bool haveRecordedLevelTime()
        {
            // The 0.1s threshold treats 0 or tiny leftover values as not recorded.
            return _timeForThisLevel > 0.1f;
        }
        public bool haveRecordedTimeForThisPortion()
        {
            return timeForThisLevelPORTIONS > 0.1f;
        }
        public void setTimeForThisLevelPORTIONS(float _value)
        {
            timeForThisLevelPORTIONS = _value;
        }


        /// <summary>
        /// Le temps du joueur pour ce niveau
        /// </summary>
        public float PLAYER_BEST_TIME_FOR_THIS_LEVEL
        {
            get
            {
                // Returns 0 when no run was saved; renaming the asset changes the key, so its
                // records start again from nothing.
                return PlayerPrefs.GetFloat(name + "_PLAYER_BEST_TIME_FOR_THIS_LEVEL", 0);
            }
            set
            {
                // A value is written only when it is faster than the stored one. A missing key
                // reads as 0, so the first positive run is always kept.
                float best = PlayerPrefs.GetFloat(name + "_PLAYER_BEST_TIME_FOR_THIS_LEVEL", 0f);
                if (best <= 0f || value < best)
                {
                    PlayerPrefs.SetFloat(name + "_PLAYER_BEST_TIME_FOR_THIS_LEVEL", value);
                }
            }
        }
        public int timeForThisLevelINT
        {
            get
            {
                // Truncates toward zero: 45.9 becomes 45.
                return (int)TIME_FOR_THIS_LEVEL;
            }
        }

        #region One New -------------
        public float targetTime1
        {
            get
            {
                // Fixed at 10000 and not read by the ranking below, where any run gets at least
                // rank 1.
                return 10000;
            }
        }
        public bool targetTime1_Succeeded
        {
            get
            {
                // Returns true without reading the stored flag, so the target-1 branch in
                // UpdatePlayerTimeChronoOnLevelCompleted is never entered; the setter still writes
                // its key.
                return true;
            }
            set
            {
                PlayerPrefsX.SetBool(name + "_target1_succeeded", value);
            }
        }


        public float targetTime2
        {
            get
            {
                // 10% above the reference: with 45 this is 49.5.
                return TIME_FOR_THIS_LEVEL * 1.1F;
            }
        }
        public bool targetTime2_Succeeded
        {
            get
            {
                return PlayerPrefsX.GetBool(name + "_target2_succeeded", false);
            }
            set
            {
                PlayerPrefsX.SetBool(name + "_target2_succeeded", value);
            }
        }


        public float targetTime3
        {
            get
            {
                // 10% below the reference: with 45 this is 40.5, and a run must be at or under it
                // for rank 3.
                return TIME_FOR_THIS_LEVEL * 0.9F;
            }
        }
        public bool targetTime3_Succeeded
        {
            get
            {
                return PlayerPrefsX.GetBool(name + "_target3_succeeded", false);
            }
            set
            {
                PlayerPrefsX.SetBool(name + "_target3_succeeded", value);
            }
        }


        /// <summary>
        /// On compare le temps du joueur avec les 3 targets : rank du joueur pour ce niveau
        /// </summary>
        public void UpdatePlayerTimeChronoOnLevelCompleted(float _newTimeInSecond, bool inChronoMode)
        {
            // Runs outside chrono mode change nothing and raise no events.
            if (!inChronoMode)
            {
                return;
            }

            // The setter keeps only a faster time, so this call may leave the stored best
            // unchanged.
            PLAYER_BEST_TIME_FOR_THIS_LEVEL = _newTimeInSecond;

            bool newRecord = false;
            int timeInJustInt = (int)_newTimeInSecond;
            int rankTime = -1;
            // With a reference of 45, a 40 gives rank 3, 47 gives 2 and 55 gives 1; rankTime
            // always ends as 1, 2 or 3.
            if (_newTimeInSecond <= targetTime3)
            {
                //1st rank : score maximum
                rankTime = 3;
            }
            else if (_newTimeInSecond <= targetTime2)
            {
                //2nd rank
                rankTime = 2;
            }
            else
            {
                //3rd rank
                rankTime = 1;
            }


            System.Collections.Generic.Dictionary<string, object> valParams = new System.Collections.Generic.Dictionary<string, object>();
            valParams["Level"] = name;
            valParams["time"] = timeInJustInt;
            VoodooSauce.TrackCustomEvent("ChronoModeTime", valParams);
            // Checked before the flags are updated, so this is tracked only when rank 3 was
            // reached on an earlier run.
            if (targetTime3_Succeeded)
            {
                valParams = new System.Collections.Generic.Dictionary<string, object>();
                valParams["Level"] = name;
                VoodooSauce.TrackCustomEvent("ReplayChronoForNothing", valParams);
            }

            // Each flag is set only the first time its rank is reached; newRecord means a newly
            // reached target, not a faster time, so reaching known targets again reports false.
            if (!targetTime1_Succeeded && rankTime >= 1)
            {
                newRecord = true;
                targetTime1_Succeeded = true;
                valParams = new System.Collections.Generic.Dictionary<string, object>();
                valParams["Level"] = name;
                valParams["Target"] = 1;
                VoodooSauce.TrackCustomEvent("ChronoTargetTimeDone", valParams);
            }
            if (!targetTime2_Succeeded && rankTime >= 2)
            {
                newRecord = true;
                targetTime2_Succeeded = true;
                valParams = new System.Collections.Generic.Dictionary<string, object>();
                valParams["Level"] = name;
                valParams["Target"] = 2;
                VoodooSauce.TrackCustomEvent("ChronoTargetTimeDone", valParams);
            }
            if (!targetTime3_Succeeded && rankTime >= 3)
            {
                newRecord = true;
                targetTime3_Succeeded = true;
                valParams = new System.Collections.Generic.Dictionary<string, object>();
                valParams["Level"] = name;
                valParams["Target"] = 3;
                VoodooSauce.TrackCustomEvent("ChronoTargetTimeDone", valParams);
            }

            valParams = new System.Collections.Generic.Dictionary<string, object>();
            valParams["Level"] = name;
            valParams["rank"] = rankTime;
            valParams["result"] = newRecord;
            //rank = either nothing, 1, 2, 3 
            //result = whether or not the player got a new record
            VoodooSauce.TrackCustomEvent("ChronoModeDone", valParams);

            // Listeners receive the truncated time, whether a target was newly reached, and the
            // rank.
            OnNewChronoBestTime.Raise(timeInJustInt, newRecord, rankTime);
            OnLevelChronoModeCompleted.Raise(newRecord);
        }
        #endregion
    }
}
