// SKELETON
namespace TalroDor.Internal.UI
{
    public class UIButtonNextLevel : UIElement
    {
    }
}
