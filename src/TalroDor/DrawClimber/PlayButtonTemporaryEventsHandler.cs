/*
 * Extends the shared temporary-event handler for the play button: after the base hook runs, it
 * shows only the gold icon for a gold bonus and only the speed icon for a speed bonus, hiding both
 * otherwise.
 */
using TalraTia.Tech;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TalraTia.Service;

namespace TalroDor.DrawClimber
{
    public class PlayButtonTemporaryEventsHandler : TemporaryEventHandler
    {

        public GameObject GoldIcon;
        public GameObject SpeedIcon;

        protected override void OnEventTriggered(TemporaryEventType type, bool firstShow)
        {
            base.OnEventTriggered(type, firstShow);
            GoldIcon.SetActive(type == TemporaryEventType.GOLD_BONUS);
            SpeedIcon.SetActive(type == TemporaryEventType.SPEED_BONUS);
        }



    }
}
