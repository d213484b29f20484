using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Base of the full-screen panels: the container holds what the panel shows and hides.
    /// </summary>
    public class UIPanelInterface : MonoBehaviour
    {
        public UIPanelContainer container;
    }
}
