/*
 * Empty upgrade-pack asset, held by ColorManager and reachable as ArmUpgradePack.instance.
 */
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber.Upgrade
{
    public class ArmUpgradePack : SOSingleton<ArmUpgradePack>
    {
    }
}
