/*
 * Asset holding per-level churn records: each LevelChurn pairs a level number and a level
 * reference with a churn value and an updated flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [Serializable]
    public class LevelChurn
    {
        [SerializeField]
        public int levelNum;
        [SerializeField]
        public LevelInterface level;
        [SerializeField]
        public float churn;

        [HideInInspector]
        [SerializeField]
        public int maxAcceptable = 95;

        [SerializeField]
        public bool updated;
        
        public LevelChurn(int levelNum, LevelInterface level, float churn)
        {
            this.levelNum = levelNum;
            this.level = level;
            this.churn = churn;
        }

        private Color GetCol()
        {
            if (churn <= maxAcceptable)
                return Color.red;
            
            return Color.green;
        }
    }
    /// <summary>
    /// Container asset with no methods; it only keeps the string list, the level lists and the
    /// churn records as serialized data.
    /// </summary>
    public class ChurnSO : ScriptableObject
    {
        [HideInInspector]
        [SerializeField]
        public List<string> churnStringList;
        [HideInInspector]
        [SerializeField]
        public List<LevelInterface> levels;

        [SerializeField]
        private List<LevelInterface> levelOrdererdByChurn;

        [SerializeField]
        public List<LevelChurn> levelChurnList;
    }
}
