/*
 * Fades this object's CanvasGroup to transparent over 0.15 seconds and then destroys the
 * GameObject when OnUILoadingAnimStart is called. It also counts active-scene changes and
 * unsubscribes after the second one or when the fade begins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasFixBlueBackgroundShopAtRun : MonoBehaviour
{
    private int sceneCount;
    private void Start()
    {
        SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
    }

    private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
    {
        sceneCount++;
        if (sceneCount >= 2)
        {
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
        }
    }

    public void OnUILoadingAnimStart()
    {
        SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
        // SetUpdate(true) runs the tween on unscaled time, so the fade still finishes while
        // Time.timeScale is zero.
        DOTweenModuleUI.DOFade(GetComponent<CanvasGroup>(), 0, 0.15f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                Destroy(gameObject);
            });
    }
}
