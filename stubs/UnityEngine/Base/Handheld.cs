// Stand-in for the Unity engine (UnityEngine): Handheld, the device's vibration; it only counts the vibrations.
namespace UnityEngine
{
    public static class Handheld
    {
        /// <summary>Vibrations asked for since the engine's last reset.</summary>
        public static int StandInVibrations { get; private set; }

        public static void Vibrate() => StandInVibrations++;

        internal static void ResetStandIn() => StandInVibrations = 0;
    }
}
