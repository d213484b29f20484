/*
 * Holds the notification settings and a persisted flag recording whether permission was already
 * asked for, plus a helper that computes a local evening time some days ahead. The activation,
 * registration and scheduling methods have empty bodies.
 */
using TalroDor.Internal.Settings;
using System;
using System.Collections;
using UnityEngine;

public class NotificationHelper : MonoBehaviour
{
    public bool activate_notification { get { return settings.activateNotification; } }
    public AASauceSettings settings;

    public bool isDailyReward;
    public bool remoteConfigCallbackDone;

    int notifCount = 0;

    public void ActivateNotif()
    {

    }

    private void CancelAllNotification()
    {
    }

    public static bool alreadyAskForNotif
    {
        // Stored in PlayerPrefs under this key, so the flag survives restarts and reads false
        // until it is first set.
        get { return PlayerPrefsX.GetBool("alreadyAskForNotif", false); }
        set { PlayerPrefsX.SetBool("alreadyAskForNotif", value); }
    }

    void Start()
    {
    }

   
    /// <summary>
    /// Takes local midnight of today, adds the day count, then 19 hours; called with 1 at 10:00 it
    /// returns tomorrow at 19:00, and with 0 it returns today at 19:00 even if that time has
    /// already passed.
    /// </summary>
    public DateTime GetNextDay(int day)
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime today = new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        DateTime result = today.AddDays(day);
        return result.AddHours(19);
    }

    public void DOStart()
    {
    }

    IEnumerator AskForNotif()
    {
        yield break;
    }

	void ResetAppBadgeIcon()
    {
    }

    void RegisterForNotif()
    {

    }

    void ScheduleNotification()
    {

    }

    void SheduleNotificationDay(int day)
    {

    }
}
