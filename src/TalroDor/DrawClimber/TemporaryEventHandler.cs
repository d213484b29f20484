/*
 * Base for UI pieces that react to the current temporary event. OnTemporaryEventRefreshed shows
 * the timer dock only when the given type is in TriggeredEvents, sets the end time from the
 * manager's last event date plus its duration, and lets subclasses react through OnEventTriggered
 * or OnEventNotTriggered.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TMPro;

namespace TalroDor.DrawClimber
{
    public class TemporaryEventHandler : MonoBehaviour
    {
        public List<TemporaryEventType> TriggeredEvents;
        public GameObject TimerDock;
        public TextMeshProUGUI Timer;

        DateTime _endDate;

        private void Awake()
        {
            TimerDock.SetActive(false);
        }

        public virtual void OnTemporaryEventRefreshed(TemporaryEventType type, bool firstShow)
        {
            if (TriggeredEvents.Contains(type))
            {
                TimerDock.SetActive(true);
                _endDate = TemporaryEventsManager.Instance.LastEvent.Date.AddSeconds(TemporaryEventsManager.Instance.DurationInSeconds);
                // Called at once so the timer text is filled before the next frame.
                Update();
                OnEventTriggered(type, firstShow);
            }
            else
            {
                TimerDock.SetActive(false);
                OnEventNotTriggered();
            }
        }

        protected virtual void OnEventTriggered(TemporaryEventType type, bool firstShow)
        {
        }

        protected virtual void OnEventNotTriggered()
        {
        }

        void Update()
        {
            if (TimerDock.activeSelf)
            {
                TimeSpan remainingTime = _endDate - DateTime.Now;
                if (remainingTime.TotalSeconds <= 0)
                {
                    TimerDock.SetActive(false);
                    return;
                }
                // Shows whole minutes and two-digit seconds, so 245 seconds left reads 4:05; at
                // zero or below the dock hides above and updates stop.
                Timer.text = remainingTime.Minutes.ToString() + ":" + remainingTime.Seconds.ToString("D2");
            }
        }
    }
}
