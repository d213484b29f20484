using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// The visible part of a panel, shown and hidden through its CanvasGroup.
    /// </summary>
    public class UIPanelContainer : UIElement
    {
        public CanvasGroup GetCanvasGroup()
        {
            return canvasGroup;
        }
    }
}
