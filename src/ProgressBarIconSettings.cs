/*
 * Empty UI settings asset; INIT makes it ProgressBarIconSettings.instance.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class ProgressBarIconSettings : SOSingleton<ProgressBarIconSettings>
    {
    }
}
