// Stand-in for the Unity engine (UnityEngine): Application, Screen, SystemLanguage, LogType.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10, French = 14,
        Japanese = 22,
        Korean = 23,
        ChineseSimplified = 40, ChineseTraditional = 41
    }

    /// <summary>
    /// Unity's LogType also has Assert (1), which this stub does not have.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// These are fixed values here, while Unity reports the running player, so in Unity
        /// isEditor is true inside the Editor and isMobilePlatform is true on phones.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static string productName => "DrawClimber";
        public static string companyName => "DefaultCompany";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // English unless GAME_SYSTEM_LANGUAGE names another SystemLanguage.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE");
                return !string.IsNullOrWhiteSpace(env) && Enum.TryParse(env.Trim(), true, out SystemLanguage lang) ? lang : SystemLanguage.English;
            }
        }

        // GAME_DATA_PATH, else ~/.config/unity3d/<company>/<product> (as Unity on Linux); created on first use.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrWhiteSpace(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".config", "unity3d", companyName, productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void ResetStandIn()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
            runInBackground = false;
        }
    }

    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here, while Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void ResetStandIn()
        {
            width = 1080;
            height = 1920;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
