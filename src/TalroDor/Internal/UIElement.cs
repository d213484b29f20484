/*
 * A base for UI panels that are toggled through their CanvasGroup. Show enables the group and then
 * starts the animation, and Hide disables it and then stops the animation. Subclasses fill in the
 * empty animation hooks.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal {
[RequireComponent(typeof(CanvasGroup))]
public class UIElement : MonoBehaviour {
    [SerializeField] protected CanvasGroup canvasGroup = null;

    public virtual void Show()
    {
        FadeIn();
        StartAnim();
    }

    public virtual void FadeIn()
    {
        SUtil.EnableCG(canvasGroup);
    }

    public virtual void StartAnim()
    {

    }

    public virtual void Hide()
    {
        FadeOut();
        StopAnim();
    }

    public virtual void FadeOut()
    {
        SUtil.DisableCG(canvasGroup);
    }

    public virtual void StopAnim()
    {

    }
}
}
