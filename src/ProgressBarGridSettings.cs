/*
 * Empty UI settings asset, reached as ProgressBarGridSettings.instance once INIT has run.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class ProgressBarGridSettings : SOSingleton<ProgressBarGridSettings>
    {
    }
}
