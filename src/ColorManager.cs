/*
 * Holds the arm-upgrade and spline-skin packs; as an IColorManager, its INIT makes it
 * IColorManager.instance.
 */
using TalroDor.DrawClimber.Upgrade;

namespace TalroDor.Internal.Settings
{
    public class ColorManager : IColorManager
    {
        public ArmUpgradePack armUpgrades;
        public SplineSkinPack splineSkins;
    }
}
