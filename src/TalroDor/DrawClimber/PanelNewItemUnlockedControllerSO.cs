using UnityEngine;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    /// <summary>
    /// Holds the new-item panel while it is in the scene; its instance is set when SO INITs the
    /// loaded asset.
    /// </summary>
    public class PanelNewItemUnlockedControllerSO : SOSingleton<PanelNewItemUnlockedControllerSO>
    {
        public GameObject myGameObject;
    }
}
