/*
 * A level-manager asset that adds the drawing-door portion to a level, either at a random spot or
 * at a given index. The static accessor casts the shared LevelManagerInterface singleton, so it
 * only works when that singleton is this subclass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber
{
    [Serializable]
    [CreateAssetMenu(fileName = "_____________LevelManager", menuName = "AA/" + "LevelManager")]

    public class LevelManager : LevelManagerInterface
    {
        public static LevelManager instance => (LevelManager)SOSingleton<LevelManagerInterface>.instance;
        [SerializeField] GlobalBool useTestLevel;
        [SerializeField] public List<LevelPortion> ABT_102_listLevelPlusLong = new List<LevelPortion>();

        
        [SerializeField]
        public LevelPortion ABT_160_drawingDoorV2Portion;

        public override LevelInterface GetLevel(int currentLevel, string levelListName)
        {
            return base.GetLevel(currentLevel, levelListName);
        }

        /// <summary>
        /// Returns the index chosen by Level.AddPortionsToLevelAtRandomPos, or -1 when no portion
        /// was inserted.
        /// </summary>
        public int AddDrawingDoorPortion(Level level)
        {
            return level.AddPortionsToLevelAtRandomPos(ABT_160_drawingDoorV2Portion);
        }

        public void AddDrawingDoorPortion(Level level, int index)
        {
            level.AddPortionsToLevelAtPos(ABT_160_drawingDoorV2Portion, index);
        }
    }
}
