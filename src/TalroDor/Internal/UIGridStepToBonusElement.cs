/*
 * Holds references for one grid step toward a bonus: its icon and label, its outline and inner
 * images, and its current-position and validated-level markers.
 */
using TalroDor.Internal;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class UIGridStepToBonusElement : AAMonoBehaviour
    {
        public Image imageIconBonus;
        public TextMeshProUGUI textBonus;

        public Image outline;
        public Image inner;
        public Image iconCurrentPosition;
        public Image iconValidatedLevel;
    }
}
