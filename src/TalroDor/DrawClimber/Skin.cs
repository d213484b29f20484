using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// A skin of the shop. Its collected and in-use flags are kept in PlayerPrefs under the asset's
    /// name, so they survive a restart; a skin that is not enabled is never offered.
    /// </summary>
    public class Skin : ScriptableObject
    {
        public Sprite icon;
        public bool enabled = true;

        public bool IsCollected
        {
            get { return PlayerPrefsX.GetBool(name + "_IsCollected"); }
            set { PlayerPrefsX.SetBool(name + "_IsCollected", value); }
        }

        public bool IsUsed
        {
            get { return PlayerPrefsX.GetBool(name + "_IsUsed"); }
            set { PlayerPrefsX.SetBool(name + "_IsUsed", value); }
        }
    }
}
