using TalraTia.Tech;
using UnityEngine;

namespace TalraTia.Tech.ChestRoom
{
    /// <summary>
    /// Decides in which levels a chest-room key is placed: one every levelsBetweenKeys levels.
    /// </summary>
    public class ChestRoomKeysManager : SingletonMB<ChestRoomKeysManager>
    {
        [SerializeField] private int levelsBetweenKeys = 3;

        /// <summary>
        /// level counts the levels already played, so the first level (0) has no key.
        /// </summary>
        public bool ShouldSpawnKey(int level)
        {
            return level > 0 && level % levelsBetweenKeys == 0;
        }
    }
}
