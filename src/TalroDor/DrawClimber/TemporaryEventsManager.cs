/*
 * Decides which timed bonus event is active and tells listeners through OnTemporaryEventRefresh.
 * Awake sets the static Instance and restores the last event from prefs; DoRefreshEvents then runs
 * at most once per scene until OnSceneReloaded clears _refreshDone. The last event stays active
 * for DurationInSeconds after its start, and a new one may start only after
 * MinDurationBetweenEvents more has passed; IsEventActif applies the same time check to a given
 * type. TemporaryEventsSave and TemporaryEventsState convert between the stored JSON form and the
 * in-memory form.
 */
using System;
using TalroDor;
using UnityEngine;
using TalraTia.Platform;
using TalraTia.Tech;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using Random = UnityEngine.Random;

namespace TalroDor.DrawClimber
{
    public class TemporaryEventsManager : MonoBehaviour
    {
        public const string TemporaryEventsSave = "VoodooTemporaryEventsSave";

        public static TemporaryEventsManager Instance;

        public int DurationInSeconds = 300;
        public int MinDurationBetweenEvents = 600;
        public int MinLevel = 6;

        public CurrentLevel CurrentLevel;
        public AAGameEventTemporaryEventTypeBool OnTemporaryEventRefresh;

        TemporaryEventsState _lastEvent;
        public TemporaryEventsState LastEvent => _lastEvent;
        
        
        /// <summary>
        /// Not saved, so it starts false each time the component is created; the first refresh
        /// reaching the new-event branch only sets it, and re-showing a still-active event sets it
        /// too.
        /// </summary>
        bool _hasSkipFirstShow;
        bool _refreshDone;
        float PercentToAppear = 0.2f;

        private void Awake()
        {
            Instance = this;
            Load();
            
        }
        
        void Load()
        {
            string temporaryEventsJson = BinaryPrefs.GetString(TemporaryEventsSave, "");
            _lastEvent = null;
            if (!string.IsNullOrEmpty(temporaryEventsJson))
            {
                try
                {
                    _lastEvent = JsonUtility.FromJson<TemporaryEventsSave>(temporaryEventsJson).ToState();
                }
                catch (Exception){}
            }

            // Empty or unreadable saves fall back to a start date of DateTime.MinValue, so elapsed
            // time is huge and no event counts as active.
            if (_lastEvent == null)
            {
                _lastEvent = new TemporaryEventsState()
                {
                    EventType = TemporaryEventType.GOLD_BONUS,
                    Date = DateTime.MinValue
                };
            }
        }

        void Save()
        {
            try
            {
                string temporaryEventsJson = JsonUtility.ToJson(_lastEvent.ToSave());
                BinaryPrefs.SetString(TemporaryEventsSave, temporaryEventsJson);
            }
            catch (Exception e)
            {
                Debug.LogError("Something went wrong in TemporaryEvents saving " + e);
            }
        }
        
        

        public void DoRefreshEvents()
        {
           // && binds tighter than ||, so the last clause means the new-item panel exists and is
           // active. This early return leaves _refreshDone false, so a later call can still
           // refresh.
           if (ABTestHandler.instance == null || !ABTestHandler.instance.UI_TEMPORARY_EVENTS || _refreshDone || TalroDor.Internal.PanelNewItemUnlockedControllerSO.instance.myGameObject != null && TalroDor.Internal.PanelNewItemUnlockedControllerSO.instance.myGameObject.activeSelf)
                return;
            
            _refreshDone = true;
            TimeSpan elapsed = DateTime.Now - _lastEvent.Date;
            // With the defaults, an event started 200 seconds ago is under 300 and is re-shown
            // with firstShow false.
            if (elapsed.TotalSeconds < DurationInSeconds)
            {
                OnTemporaryEventRefresh.Raise(_lastEvent.EventType, false);
                _hasSkipFirstShow = true;
                return;
            }
           
            // Between 300 and 900 seconds elapsed falls through to NONE; past 900 a new event may
            // start.
            if (elapsed.TotalSeconds > MinDurationBetweenEvents + DurationInSeconds)
            {
                // First event must be shown once the player was able to read the tuto in order to understand
                if (!_hasSkipFirstShow || CurrentLevel.currentLevel < MinLevel)
                {
                    _hasSkipFirstShow = true;
                    return;
                }
                
                float appearRoll = UnityEngine.Random.Range(0f, 1f);
                // Reaching MinLevel exactly always starts an event, higher levels have a 20%
                // chance. The integer Random.Range excludes 3, so the type is enum value 0, 1 or
                // 2.
                if (CurrentLevel.currentLevel == MinLevel || appearRoll <= PercentToAppear)
                {
                    _lastEvent = new TemporaryEventsState()
                    {
                        Date = DateTime.Now,
                        EventType = (TemporaryEventType) UnityEngine.Random.Range(0, 3)
                    };
                    OnTemporaryEventRefresh.Raise(_lastEvent.EventType, true);
                    // Saved at once so the event's start date survives a restart.
                    Save();
                    return;
                }
            }
            
            OnTemporaryEventRefresh.Raise(TemporaryEventType.NONE, false);
        }

        public void OnSceneReloaded()
        {
            _refreshDone = false;
        }
        
        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public bool IsEventActif(TemporaryEventType type)
        {
            if (ABTestHandler.instance == null || !ABTestHandler.instance.UI_TEMPORARY_EVENTS || _lastEvent == null)
            {
                return false;
            }
            // True only while the last event is within its duration and of the given type.
            return (DateTime.Now - _lastEvent.Date).TotalSeconds < DurationInSeconds && _lastEvent.EventType == type;
        }
    }

    [Serializable]
    public class TemporaryEventsSave
    {
        public int LastEventEventTypeIndex;
        /// <summary>
        /// Holds DateTime.ToBinary output, read back with FromBinary so the stored date round-trips
        /// exactly.
        /// </summary>
        public long LastEventLaunchDate;

        public TemporaryEventsState ToState()
        {
            return new TemporaryEventsState()
            {
                Date = DateTime.FromBinary(LastEventLaunchDate),
                EventType = (TemporaryEventType) LastEventEventTypeIndex
            };
        }
    }

    public class TemporaryEventsState
    {
        public TemporaryEventType EventType;
        public DateTime Date;

        public TemporaryEventsSave ToSave()
        {
            return new TemporaryEventsSave()
            {
                LastEventEventTypeIndex = (int) EventType,
                LastEventLaunchDate = Date.ToBinary()
            };
        }
    }
}
