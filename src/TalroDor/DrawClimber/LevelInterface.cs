using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Base of a level prefab: its timed-mode data and whether it is a bonus level.
    /// </summary>
    public class LevelInterface : MonoBehaviour
    {
        public LevelDatasSOBase levelDatas;
        public bool isBonusLevel;
    }
}
