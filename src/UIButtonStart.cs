using System;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// The Start button: its onClick calls OnClicked, which tells the static listeners and raises
    /// the start-button event.
    /// </summary>
    public class UIButtonStart : MonoBehaviour
    {
        public static Action UIButtonStartClick;

        [SerializeField] private AAGameEvent onClickedStartButton;

        public void OnClicked()
        {
            UIButtonStartClick?.Invoke();
            onClickedStartButton.Raise();
        }
    }
}
