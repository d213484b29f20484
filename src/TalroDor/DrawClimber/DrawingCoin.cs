/*
 * A pickup on the drawing plane: Appear pops its visual in from zero scale, and Collect plays a
 * sound, shrinks the visual, shows the effect and adds one coin to the reward count.
 */
using UnityEngine;
using TalroDor.Internal.Sound;
using DG.Tweening;
using TalroDor.Internal.UI;

namespace TalroDor.DrawClimber
{
    public class DrawingCoin : MonoBehaviour
    {
        public GameObject FX;
        public GameObject Visual;

        public void Appear() {
            this.gameObject.SetActive(true);
            Visual.transform.DOKill();
            Visual.transform.localScale = Vector3.zero;
            Visual.transform.DOScale(1f, 0.2f);
            FX.SetActive(false);
        }

        public void Collect() {
            SoundManager.PlayFX("SOUND COIN");
            Visual.transform.DOScale(0f, 0.2f);
            FX.SetActive(true);
            RewardManager.instance.coinsEarned++;
        }
    }
}
