using System;

namespace TalroDor.Internal
{
    /// <summary>
    /// The game's ads facade; it hands every call on to the VoodooSauce SDK.
    /// </summary>
    public static class AASauce
    {
        public static AdsManager adsManager = new AdsManager();

        public static void ShowRewardedVideo(Action<bool> callback, string placement = "")
        {
            VoodooSauce.ShowRewardedVideo(callback, placement);
        }

        // The type of adsManager: asks the SDK whether a rewarded video is ready.
        public class AdsManager
        {
            public bool IsReadyRewardedVideo(string placement)
            {
                return VoodooSauce.IsRewardedVideoAvailable(placement);
            }
        }
    }
}
