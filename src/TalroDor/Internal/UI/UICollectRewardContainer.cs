// SKELETON
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UICollectRewardContainer : UIElement
    {
        public Image imageRadialRayon;
    }
}
