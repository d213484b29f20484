// SKELETON
using UnityEngine;

namespace TalraTia.Tech.Items
{
    public class Skin : ScriptableObject
    {
        public Sprite icon;
        public bool enabled;

        public bool IsCollected { get; set; }

        public bool IsUsed { get; set; }
    }
}
