/*
 * An SOSingleton of itself that adds no settings of its own.
 */
namespace TalroDor.Internal.Settings
{
    public class MenuManagerSettings : SOSingleton<MenuManagerSettings>
    {
    }
}
