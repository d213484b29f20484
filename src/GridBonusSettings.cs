/*
 * Empty UI settings asset; INIT makes it GridBonusSettings.instance.
 */
namespace TalroDor.Internal.Settings.UI
{
    public class GridBonusSettings : SOSingleton<GridBonusSettings>
    {
    }
}
