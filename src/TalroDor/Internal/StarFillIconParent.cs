/*
 * Shows or hides a star icon as progression moves past the star's threshold value. Init stores the
 * threshold and the mode, stops any running tweens, restores the star's first recorded position
 * and color, and then checks at zero progress. In losing mode the star stays visible until
 * progression goes above the threshold, and then it drops and fades once. In the other mode the
 * star is shown with a fade-in while progression is at or below the threshold, and hidden
 * otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class StarFillIconParent : MonoBehaviour
    {
        public Image bar;
        public Image star;

        public float value;

        public bool weLoseStars = false;
        
        private Vector3 starPosition;
        private bool alreadyAnim;
        /// <summary>
        /// Set after the first Init, so the star's starting position and color are captured only
        /// once and restored on every later call.
        /// </summary>
        private bool isInit = false;

        private Color color;
        public void Init(float value, bool weLoseStars)
        {
            this.value = value;
            
            this.weLoseStars = weLoseStars;
            
            alreadyAnim = false;
            star.transform.DOKill();
            star.DOKill();
            star.transform.localScale = Vector3.one;
            if (!isInit)
            {
                starPosition = star.transform.localPosition;
                color = star.color;
            }
            else
            {
                star.transform.localPosition = starPosition;
                star.color = color;
            }

            isInit = true;
            Check(0f);
        }

        public void Check(float progression)
        {
            // Once the losing animation has started, further checks do nothing until Init clears
            // the flag.
            if(alreadyAnim)
                return;

            if (weLoseStars)
            {
                if (progression <= value)
                {
                    star.gameObject.SetActive(true);
                }
                else
                {
                    alreadyAnim = true;
                    // Example: with value 0.5 and progression 0.6, the star moves 0.3 world units
                    // down over half a second while it fades to transparent, and is then
                    // deactivated.
                    star.transform.DOMoveY(-0.3f,.5f).SetRelative();
                    star.DOFade(0, .5f).OnComplete(() => star.gameObject.SetActive(false));
                }
                
                return;
            }
                
            star.gameObject.SetActive(value >= progression);
            if (value >= progression)
            {
                star.gameObject.SetActive(true);
                // From makes the fade run from transparent up to the star's current alpha.
                star.DOFade(0,.5f).From();
            }
            else
            {
                star.gameObject.SetActive(false);
            }
        }

        public bool IsEnabled()
        {
            return star.gameObject.activeInHierarchy;
        }
    }

}
