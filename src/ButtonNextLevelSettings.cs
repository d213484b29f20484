/*
 * Empty UI settings asset, reached through ButtonNextLevelSettings.instance after INIT.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class ButtonNextLevelSettings : SOSingleton<ButtonNextLevelSettings>
    {
    }
}
