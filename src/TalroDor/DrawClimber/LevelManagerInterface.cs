using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// Named lists of level prefabs; levels are numbered from 1 within a list.
    /// </summary>
    public class LevelManagerInterface : ScriptableObject
    {
        [SerializeField] public List<LevelList> levelLists = new List<LevelList>();

        /// <summary>
        /// The list of that name in the level manager that SO set up.
        /// </summary>
        public static LevelList GetLEVELS(string levelListName)
        {
            return SOSingleton<LevelManagerInterface>.instance.levelLists.Find(l => l.name == levelListName);
        }

        /// <summary>
        /// Past the end of the list the levels start over from the first: with 3 levels, level 4 is
        /// the first one again.
        /// </summary>
        public virtual LevelInterface GetLevel(int currentLevel, string levelListName)
        {
            return SUtil.Get(levelLists.Find(l => l.name == levelListName).levels, currentLevel - 1);
        }

        [Serializable]
        public class LevelList
        {
            public string name;
            public List<LevelInterface> levels = new List<LevelInterface>();
        }
    }
}
