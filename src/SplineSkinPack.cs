/*
 * Empty skin-pack asset, held by ColorManager and reachable as SplineSkinPack.instance.
 */
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber.Upgrade
{
    public class SplineSkinPack : SOSingleton<SplineSkinPack>
    {
    }
}
