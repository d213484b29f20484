// SKELETON
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIButtonClaim : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
    }
}
