/*
 * Empty UI settings asset, reached through PanelGameOverSettings.instance after INIT.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class PanelGameOverSettings : SOSingleton<PanelGameOverSettings>
    {
    }
}
