/*
 * Empty UI settings asset, reached as ButtonStartSettings.instance once INIT has run.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class ButtonStartSettings : SOSingleton<ButtonStartSettings>
    {
    }
}
