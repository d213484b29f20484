/*
 * Holds references to a banner's panel images, its text and the parent of its reflection images.
 * It has no behaviour of its own.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class UIBandeauSuccessGameOver : MonoBehaviour
    {
        public Image imagePanel, imagePanelBorder;
        public TextMeshProUGUI text;
        public RectTransform reflectImagesParent;
    }
}
