namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Reset button of the success panel; its onClick is wired in the scene.
    /// </summary>
    public class UIButtonReset : UIElement
    {
    }
}
