// Stand-in for the VoodooSauce ads/analytics SDK: plain, no ads are shown; events are kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class VoodooSauce
{
    // Test-facing state: a rewarded video is available and ends watched unless a test says otherwise.
    public static bool RewardedVideoAvailable = true;
    public static bool RewardedVideoWatched = true;
    public static int InterstitialsShown;
    public static readonly List<string> RewardedVideosShown = new List<string>();
    public static readonly List<(string name, Dictionary<string, object> data)> TrackedEvents =
        new List<(string name, Dictionary<string, object> data)>();

    // The ad unit named when the next rewarded video "loads" (MoPubManager.OnRewardedVideoLoadedEvent).
    public const string RewardedAdUnit = "standin-rewarded";

    public static bool IsRewardedVideoAvailable(string placement)
    {
        return RewardedVideoAvailable;
    }

    public static void ShowInterstitial(Action callback = null, bool ignoreConditions = false)
    {
        InterstitialsShown++;
        callback?.Invoke();
    }

    // Calls back at once with the outcome; after a video was shown the next one loads at once.
    public static void ShowRewardedVideo(Action<bool> onComplete, string placement)
    {
        if (!RewardedVideoAvailable)
        {
            onComplete?.Invoke(false);
            return;
        }
        RewardedVideosShown.Add(placement);
        onComplete?.Invoke(RewardedVideoWatched);
        MoPubManager.RaiseRewardedVideoLoaded(RewardedAdUnit);
    }

    public static void TrackCustomEvent(string name, Dictionary<string, object> data = null)
    {
        TrackedEvents.Add((name, data == null ? null : new Dictionary<string, object>(data)));
        Debug.Log("[VoodooSauce] event " + name + (data == null ? "" : " " + string.Join(", ", data)));
    }

    internal static void Reset()
    {
        RewardedVideoAvailable = true;
        RewardedVideoWatched = true;
        InterstitialsShown = 0;
        RewardedVideosShown.Clear();
        TrackedEvents.Clear();
    }
}

namespace Voodoo.Sauce.Internal.CrossPromo
{
    // The cross-promo banner: told (true/false) when the start panel shows or hides.
    public class ResizeCrossPromo : MonoBehaviour
    {
        public static Action<bool> PushItemEvent;
    }
}
