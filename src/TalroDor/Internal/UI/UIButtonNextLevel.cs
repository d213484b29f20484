using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Button that ends the level screen: its onClick calls OnClicked, which raises the next-button
    /// event (the game manager then reloads the level).
    /// </summary>
    public class UIButtonNextLevel : UIElement
    {
        [SerializeField] private AAGameEvent onClickedNextButton;

        public void OnClicked()
        {
            onClickedNextButton.Raise();
        }
    }
}
