using System;

namespace TalroDor.Internal
{
    /// <summary>
    /// State of one level on the world map, set by IWorldMapTheme.UpdateLevels.
    /// </summary>
    [Serializable]
    public class IThemeData
    {
        public bool isCompleted;
        public bool isCurrent;
        public bool isLocked;
    }
}
