/*
 * Asset storing unlock progress, an unlocked flag and an icon sprite.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class UnlockableSO : ScriptableObject
    {
        public float progression = 0;
        public bool isUnlocked = false;
        public Sprite icon;
    }
}
