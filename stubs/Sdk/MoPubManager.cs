// Stand-in for the MoPub SDK's event hub: plain, raised by the ad stand-ins when a video "loads".
using System;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
    public static event Action<string> OnRewardedVideoLoadedEvent;

    public static void RaiseRewardedVideoLoaded(string adUnitId)
    {
        OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    }

    internal static void Reset()
    {
        OnRewardedVideoLoadedEvent = null;
    }
}
