namespace TalroDor.Internal.Settings.UI
{
    /// <summary>
    /// Empty UI settings asset; its INIT makes it StarPanelSettings.instance.
    /// </summary>
    public class StarPanelSettings : SOSingleton<StarPanelSettings>
    {
    }
}
