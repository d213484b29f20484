/*
 * Empty UI settings asset, reached through ProgressBarSettings.instance after INIT.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class ProgressBarSettings : SOSingleton<ProgressBarSettings>
    {
    }
}
