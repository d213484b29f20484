/*
 * Settings singleton with one flag, activateNotification, reached through
 * AASauceSettings.instance.
 */
namespace TalroDor.Internal.Settings
{
    public class AASauceSettings : SOSingleton<AASauceSettings>
    {
        public bool activateNotification;
    }
}
