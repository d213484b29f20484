using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// A claim button of a reward panel; the panel shows and disables it through its CanvasGroup.
    /// </summary>
    public class UIButtonClaim : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
    }
}
