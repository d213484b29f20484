/*
 * Plays a fixed click sound whenever the Button on the same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.Sound {
    public class ButtonOnClickedSound : MonoBehaviour
    {
        private void Awake()
        {
            var button = GetComponent<Button>();
            // Without a Button component, no handler is added and the script does nothing.
            if (button) { button.onClick.AddListener(OnClicked); }
        }
        
        private void OnClicked()
            => SoundManager.PlayFX("SOUND CLICK");
    }
}
