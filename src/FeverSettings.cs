/*
 * Empty settings asset, reached through FeverSettings.instance after INIT.
 */
namespace TalroDor.Internal.Settings
{
    public class FeverSettings : SOSingleton<FeverSettings>
    {
    }
}
