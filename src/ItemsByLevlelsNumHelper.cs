/*
 * Empty settings asset; its INIT makes it ItemsByLevlelsNumHelper.instance.
 */
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber
{
    public class ItemsByLevlelsNumHelper : SOSingleton<ItemsByLevlelsNumHelper>
    {
    }
}
