/*
 * Sound on/off toggle button whose imageNO overlay is shown while sound is off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.Sound
{
	public class UIButtonSound : MonoBehaviour
	{
		public GameObject imageNO;

        void Start()
        {
            // Before ABTestHandler is initialised the button hides itself, since SoundManager has
            // not yet restored the setting.
            if (!DrawClimber.ABTestHandler.isInit)
            {
                gameObject.SetActive(false);
                return;
            }

            UpdateImages();
        }

        void UpdateImages()
		{
            imageNO.SetActive(!SoundManager.isActivate);
        }

		public void OnClicked()
		{
            SoundManager.instance.OnClicked();
            imageNO.SetActive(!SoundManager.isActivate);
		}
    }
}
