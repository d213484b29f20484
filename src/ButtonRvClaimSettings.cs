/*
 * Empty UI settings asset; its INIT makes it ButtonRvClaimSettings.instance.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class ButtonRvClaimSettings : SOSingleton<ButtonRvClaimSettings>
    {
    }
}
