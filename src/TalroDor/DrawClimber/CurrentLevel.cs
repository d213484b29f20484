using UnityEngine;

namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// The level the player is on, 1-based. Kept in PlayerPrefs, so it survives a restart.
    /// </summary>
    public class CurrentLevel : SOSingleton<CurrentLevel>
    {
        public int currentLevel
        {
            get { return PlayerPrefs.GetInt("CurrentLevel", 1); }
            set { PlayerPrefs.SetInt("CurrentLevel", value); }
        }
    }
}
