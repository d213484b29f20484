// SKELETON
namespace TalroDor.Internal.UI
{
    public class UIButtonReset : UIElement
    {
    }
}
