// SKELETON
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIPanelContainer : UIElement
    {
        public CanvasGroup GetCanvasGroup() => throw new System.NotImplementedException();
    }
}
