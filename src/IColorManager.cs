/*
 * Empty singleton base of ColorManager; its instance is whichever subclass asset ran INIT.
 */
namespace TalroDor.Internal.Settings
{
    public class IColorManager : SOSingleton<IColorManager>
    {
    }
}
