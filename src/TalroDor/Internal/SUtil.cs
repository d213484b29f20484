using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Small shared helpers: list access that wraps around, and CanvasGroup show/hide.
    /// </summary>
    public static class SUtil
    {
        /// <summary>
        /// Wraps the index around the list, so level 7 in a list of 5 takes entry 2.
        /// </summary>
        public static T Get<T>(List<T> list, int index)
        {
            return list[index % list.Count];
        }

        public static void DestroyIfInPlayMode(GameObject go)
        {
            if (Application.isPlaying)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        public static void EnableCG(CanvasGroup cg)
        {
            cg.alpha = 1;
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }

        public static void DisableCG(CanvasGroup cg)
        {
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }

        /// <summary>
        /// Stops input at once, fades out, then runs action.
        /// </summary>
        public static void DisableCGWithAnim(CanvasGroup cg, Action action = null)
        {
            cg.interactable = false;
            cg.blocksRaycasts = false;
            cg.DOFade(0, 0.3f).SetUpdate(true).OnComplete(() => action?.Invoke());
        }
    }
}
