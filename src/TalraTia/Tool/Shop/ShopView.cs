using DG.Tweening;
using TalraTia.Tech;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// The shop's screen: its pages, one per category, scroll in scrollRect.
    /// </summary>
    public class ShopView : SingletonMB<ShopView>
    {
        public ShopScrollRect scrollRect;
    }

    /// <summary>
    /// Horizontal scroll over the category pages, the children of content.
    /// </summary>
    public class ShopScrollRect : ScrollRect
    {
        /// <summary>
        /// Scrolls to the page of category index, at once or over 0.3 s, and tells the category tabs.
        /// </summary>
        public void ChangePage(int index, bool instant)
        {
            float position = content.childCount > 1 ? (float)index / (content.childCount - 1) : 0f;
            this.DOKill();
            if (instant)
                horizontalNormalizedPosition = position;
            else
                DOTween.To(() => horizontalNormalizedPosition, x => horizontalNormalizedPosition = x, position, 0.3f).SetTarget(this);
            ShopCategoryScrolling.Instance.OnPageChanged(index, instant);
        }
    }
}
