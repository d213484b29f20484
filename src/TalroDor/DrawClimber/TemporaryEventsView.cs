/*
 * Plays a banner and a flying icon the first time a temporary gold, speed or free-skin event is
 * shown, then raises OnAnimationDone. Type NONE, repeat shows and a free skin with nothing to
 * unlock skip the visuals and raise the event after 0.1 s. The whole animation is one DOTween
 * sequence kept in _anim, so a new refresh or CancelAnimation kills the one still running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;
using DG.Tweening;
using TMPro;
using TalroDor.Internal.SOEvent;
using TalraTia.Tool.Shop;
using Object = UnityEngine.Object;

namespace TalroDor.DrawClimber {
    public class TemporaryEventsView : MonoBehaviour {

        public GameObject VisualParentDock;
        public TemporaryEventItemSelector FXItemSelector;
        public CanvasGroup FXCanvas;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI EventText;
        public RectTransform PlayButtonReference;
        public RectTransform ShopButtonReference;
        public AAGameEventTemporaryEventTypeBool OnAnimationDone;

        public ProceduralImage Banner;
        public Color GoldBannerColor;
        public Color SpeedBannerColor;
        public Color SkinBannerColor;
        public Image BannerMask;
        public Color GoldBannerMaskColor;
        public Color SpeedBannerMaskColor;
        public Color SkinBannerMaskColor;
        public TemporaryEventItemSelector BannerItemSelector;

        private Sequence _anim;

        private void Awake () {
            VisualParentDock.SetActive(false);
        }

        public void OnTemporaryEventRefreshed (TemporaryEventType type, bool firstShow) {
            if (type == TemporaryEventType.NONE || !firstShow) {
                // The delay means listeners are called after this method returns, not during it.
                DOVirtual.DelayedCall(0.1f, () => OnAnimationDone.Raise(type, firstShow));
                return;
            }

            // Kill on going anim if needed
            if (_anim != null && _anim.IsActive()) {
                _anim.Kill();
            }
            
            // Setup event views
            BannerItemSelector.Setup(type);
            FXItemSelector.Setup(type);
            
            VisualParentDock.SetActive(false);
            FXItemSelector.gameObject.SetActive(true);
            // The icon starts at its anchored origin and fully transparent, and the sequence fades
            // it in.
            FXItemSelector.rectTransform().anchoredPosition = Vector2.zero;
            FXCanvas.alpha = 0f;
            
            string text = "";
            // Set to a button's world position, and the icon flies toward it.
            Vector2 endPosition = Vector2.zero;
            switch (type) {
                case TemporaryEventType.GOLD_BONUS:
                    text = "GOLD X2!";
                    endPosition = PlayButtonReference.position;
                    Banner.color = GoldBannerColor;
                    BannerMask.color = GoldBannerMaskColor;
                    break;
                case TemporaryEventType.SPEED_BONUS:
                    text = "SPEED X2!";
                    endPosition = PlayButtonReference.position;
                    Banner.color = SpeedBannerColor;
                    BannerMask.color = SpeedBannerMaskColor;
                    break;
                case TemporaryEventType.FREE_SKIN:
                    // With no skin to try the dock stays hidden, and OnAnimationDone is still raised
                    // after a short delay, as for an event that is not shown.
                    if (!Shop.Instance.HasSkinToUnlock(null)) {
                        DOVirtual.DelayedCall(0.1f, () => OnAnimationDone.Raise(type, firstShow));
                        return;
                    }
                    text = "TRY NEW SKIN!";
                    endPosition = ShopButtonReference.position;
                    Banner.color = SkinBannerColor;
                    BannerMask.color = SkinBannerMaskColor;
                    break;
            }

            EventText.text = text;
            VisualParentDock.SetActive(true);
            
            // Timeline: the icon fades in from 0.5 to 0.8 s. It moves in Y from 0.9 to 1.5 s and
            // in X with an InBack ease from 0.9 to 1.65 s, then fades out from 1.8 to 2.0 s. At
            // 2.0 s the event is raised and the icon hidden, and the banner dock is hidden at 4.5
            // s.
            _anim = DOTween.Sequence();
            _anim.Insert(0.5f, FXCanvas.DOFade(1f, 0.3f));
            _anim.Insert(0.9f, FXItemSelector.rectTransform().DOMoveY(endPosition.y, 0.6f).SetEase(Ease.Linear));
            _anim.Insert(0.9f, FXItemSelector.rectTransform().DOMoveX(endPosition.x, 0.75f).SetEase(Ease.InBack));
            _anim.Insert(1.8f, FXCanvas.DOFade(0f, 0.2f));
            _anim.InsertCallback(2f, () => {
                OnAnimationDone.Raise(type, firstShow);
                FXItemSelector.gameObject.SetActive(false);
            });
            _anim.InsertCallback(4.5f, () => VisualParentDock.SetActive(false));
        }

        /// <summary>
        /// The dock is hidden only when an animation is running. A kill before 2 s skips the
        /// callback, so OnAnimationDone is not raised.
        /// </summary>
        public void CancelAnimation () {
            // Kill on going anim if needed
            if (_anim != null && _anim.IsActive()) {
                _anim.Kill();
                VisualParentDock.SetActive(false);
            }
        }
    }
}
