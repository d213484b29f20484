/*
 * Offers static entry points for resetting and scheduling notifications, including one for the
 * wheel of fortune, plus a daily reward coroutine and a pause hook; every body here is empty, so
 * calls have no effect.
 */
using UnityEngine;
   using System.Collections;

public class NotifAndDailyRewardHelper : MonoBehaviour
{
    public NotificationHelper notificationHelper;

    public static NotifAndDailyRewardHelper instance;

    private IEnumerator DODailyReward()
    {
        // Ending at once means a coroutine started from this finishes without waiting a frame.
        yield break;
    }

    public static void ResetAllNotifications()
    {
    }

    public static void ScheduleNotif(int hours, int minutes, int seconds, string _Title, string _Body, string _subtitle)
    {
    }

    public static void ScheduleNotifWheelOfFortune(int hours, int minutes, int seconds)
    {
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }
}
