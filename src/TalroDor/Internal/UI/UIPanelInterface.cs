// SKELETON
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIPanelInterface : MonoBehaviour
    {
        public UIPanelContainer container;
    }
}
