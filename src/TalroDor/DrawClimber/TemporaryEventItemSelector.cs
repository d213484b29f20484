/*
 * Shows the dock matching one temporary event type and hides the others, so NONE hides all three.
 * Setup hides the skin icon, and Update then polls each frame until the shop has a free skin,
 * copies its icon and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.DrawClimber
{
    public class TemporaryEventItemSelector : MonoBehaviour
    {
        public GameObject GoldDock;
        public GameObject SpeedDock;
        public GameObject SkinDock;
        public Image SkinIcon;

        public void Setup(TemporaryEventType type)
        {
            GoldDock.SetActive(type == TemporaryEventType.GOLD_BONUS);
            SpeedDock.SetActive(type == TemporaryEventType.SPEED_BONUS);
            SkinDock.SetActive(type == TemporaryEventType.FREE_SKIN);
            if (SkinIcon != null)
            {
                SkinIcon.gameObject.SetActive(false);
            }

        }

        private void Update()
        {
            if (SkinIcon != null && SkinDock.activeSelf && !SkinIcon.gameObject.activeSelf)
            {
                if (TalraTia.Tool.Shop.Shop.Instance.FreeSkin != null)
                {
                    SkinIcon.sprite = TalraTia.Tool.Shop.Shop.Instance.FreeSkin.icon;
                    SkinIcon.gameObject.SetActive(true);
                }
            }
        }
    }
}
