/*
 * Extends the shared temporary-event handler for the shop: once an event is triggered, it copies
 * the shop's current free skin icon onto SkinIcon, keeping the previous sprite when no free skin
 * is set.
 */
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Service;
using UnityEngine.UI;

namespace TalroDor.DrawClimber
{
    public class ShopTemporaryEventsHandler : TemporaryEventHandler
    {
        public Image SkinIcon;

        protected override void OnEventTriggered(TemporaryEventType type, bool firstShow)
        {
            base.OnEventTriggered(type, firstShow);
            if (TalraTia.Tool.Shop.Shop.Instance.FreeSkin != null)
            {
                SkinIcon.sprite = TalraTia.Tool.Shop.Shop.Instance.FreeSkin.icon;
            }
            
        }
    }
}
