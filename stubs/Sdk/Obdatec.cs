// Stand-in for the Obdatec platform SDK (ads, platform ids, tools): plain, ids come from data/sdk-settings.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Obdatec.Extend
{
    // Instance needs no setup: the first use creates a kept GameObject named after T with a T on it
    // (again after Engine.Reset); a T the host places sets Instance in its Awake.
    public class MonoSingleton<T, TBase> : MonoBehaviour where T : TBase where TBase : MonoBehaviour
    {
        public static TBase Instance;

        static MonoSingleton()
        {
            SdkSingletons.Recreate.Add(Create);
            Create();
        }

        static void Create()
        {
            var go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            Instance = go.AddComponent<T>();
        }

        protected virtual void Awake()
        {
            if (this is T self)
            {
                Instance = self;
            }
        }
    }

    internal static class SdkSingletons
    {
        internal static readonly List<Action> Recreate = new List<Action>();
    }
}

namespace Obdatec
{
    using Obdatec.Extend;

    // The platform ids and switches, read from data/sdk-settings.json (tests may replace Current; null re-reads).
    [Serializable]
    public class SdkSettings
    {
        public string projectId = "", appId = "", channel = "", deviceId = "", lsn = "", packageName = "", userId = "";
        public int netState;           // 0 = no network: the red-packet feature is off
        public string auditValue = ""; // "1" = withdrawing is allowed

        static SdkSettings current;

        public static SdkSettings Current
        {
            get => current ??= Load();
            set => current = value;
        }

        public static SdkSettings Load()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "data", "sdk-settings.json");
            if (!File.Exists(path))
            {
                Debug.LogWarning("[Obdatec] no settings file " + path);
                return new SdkSettings();
            }
            return JsonSerializer.Deserialize<SdkSettings>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class ADBase : MonoSingleton<ADManager, ADBase>
    {
        // Test-facing state: ads are ready and watched to the end unless a test says otherwise.
        public static bool AdReady = true;
        public static bool AdWatched = true;
        public static readonly List<string> OpenedAds = new List<string>();
        public static string NativeAdPlacement;   // the native ad area shown, null when hidden

        public virtual bool IsAdReady(string placement)
        {
            return AdReady;
        }

        public virtual void OpenAd(string placement, Action<bool> callback)
        {
            if (!AdReady)
            {
                callback?.Invoke(false);
                return;
            }
            OpenedAds.Add(placement);
            Debug.Log("[Obdatec] ad " + placement + (AdWatched ? " watched" : " closed early"));
            callback?.Invoke(AdWatched);
        }

        public virtual void ShowNativeAd(string placement)
        {
            NativeAdPlacement = placement;
        }

        public virtual void HideNativeAd()
        {
            NativeAdPlacement = null;
        }

        internal static void ResetState()
        {
            AdReady = true;
            AdWatched = true;
            OpenedAds.Clear();
            NativeAdPlacement = null;
        }
    }

    public class ADManager : ADBase
    {
    }

    public class CoreBase : MonoSingleton<CoreManager, CoreBase>
    {
        public static readonly List<(string url, string title)> OpenedWebPages = new List<(string url, string title)>();
        public static int FeedbackOpened;

        public virtual string GetAppid() => SdkSettings.Current.appId;
        public virtual string GetChannel() => SdkSettings.Current.channel;
        public virtual string GetImei() => SdkSettings.Current.deviceId;
        public virtual string GetLsn() => SdkSettings.Current.lsn;
        public virtual string GetPackageName() => SdkSettings.Current.packageName;
        public virtual string GetPrjid() => SdkSettings.Current.projectId;

        public virtual void OpenActivityWeb(string url, string title)
        {
            OpenedWebPages.Add((url, title));
            Debug.Log("[Obdatec] web page " + title + ": " + url);
        }

        public virtual void OpenFeedback()
        {
            FeedbackOpened++;
            Debug.Log("[Obdatec] feedback page");
        }

        internal static void ResetState()
        {
            OpenedWebPages.Clear();
            FeedbackOpened = 0;
        }
    }

    public class CoreManager : CoreBase
    {
    }

    public class ToolBase : MonoSingleton<ToolManager, ToolBase>
    {
        public static readonly List<string> Toasts = new List<string>();

        public virtual int GetNetState() => SdkSettings.Current.netState;
        public virtual string GetAuditValue() => SdkSettings.Current.auditValue;
        public virtual string GetUserID() => SdkSettings.Current.userId;

        public virtual void ShowToast(string text)
        {
            Toasts.Add(text);
            Debug.Log("[Obdatec] toast " + text);
        }
    }

    public class ToolManager : ToolBase
    {
    }
}
