/*
 * Base end-of-level panel that stays hidden in play mode until shown and turns a level result into
 * a success or game-over hook, which are empty here for subclasses to fill. DoAnimPanel shows the
 * container and plays three one-second intro tweens at once: the panel pops in from zero scale,
 * and the banner text and reflection images slide in from opposite sides. Each tween snaps its
 * transform back to the stored value when it finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UIPanelLevelEndInterface : UIPanelInterface
    {

        public UIButtonNextLevel buttonNextLevel;
        public UIBandeauSuccessGameOver uiBandeau;
        public GameObject panelParent;
        public virtual void Awake()
        {
        }

        public virtual void Start()
        {
            // Hiding is skipped outside play mode, so the panel stays visible while editing.
            if (Application.isPlaying)
                container.Hide();
        }
        public virtual void Setup()
        {
            if (Application.isPlaying)
            {
                if (buttonNextLevel != null)
                    buttonNextLevel.Hide();
                container.Hide();
            }
        }
        public void OnLevelCompleted(int level, bool success, int score)
        {
            // Only the success flag picks the hook; level and score are not read here.
            if (success)
                OnSuccess();
            else
                OnGameOver();
        }
        public virtual void OnSuccess()
        {

        }
        public virtual void OnGameOver()
        {

        }
        public virtual void DoAnimPanel()
        {
            Debug.Log("==========================  展示结算界面 DoAnimPanel ");

            container.Show();
            // Only the x component is kept, so the pop-in grows evenly on all axes.
            float scale = panelParent.transform.localScale.x;
            panelParent.transform.localScale = Vector3.zero;
            panelParent.transform.DOScale(scale, 1f).SetEase(Ease.OutElastic).OnComplete(() =>
            {

                // Snapping to the stored scale on completion leaves no small elastic overshoot
                // behind.
                panelParent.transform.localScale = scale * Vector3.one;
            });

            Vector3 textPos = uiBandeau.text.transform.localPosition;
            // Text starts 2000 units to the left; the relative move of +2000 lands it back on
            // textPos, e.g. x 0 → -2000 → 0.
            uiBandeau.text.transform.localPosition += -2000 * Vector3.right;
            uiBandeau.text.transform.DOLocalMoveX(2000, 1f).SetRelative().SetEase(Ease.OutBack).SetDelay(0.15f).OnComplete(() =>
               {
                   uiBandeau.text.transform.localPosition = textPos;
               });

            Vector3 reflectPos = uiBandeau.reflectImagesParent.transform.localPosition;
            // Mirror of the text slide: it starts 2000 units to the right and the relative -2000
            // move brings it back, e.g. x 0 → 2000 → 0.
            uiBandeau.reflectImagesParent.transform.localPosition += 2000 * Vector3.right;
            uiBandeau.reflectImagesParent.transform.DOLocalMoveX(-2000, 1f).SetRelative().SetEase(Ease.OutBack).SetDelay(0.15f).OnComplete(() =>
            {
                uiBandeau.reflectImagesParent.transform.localPosition = reflectPos;
            });

            // The button is shown at the start of the animation, not when the tweens finish.
            if (buttonNextLevel != null)
                buttonNextLevel.Show();
        }
    }
}
