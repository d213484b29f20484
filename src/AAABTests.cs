/*
 * Empty settings asset, reached as AAABTests.instance once INIT has run.
 */
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.ABTests
{
    public class AAABTests : SOSingleton<AAABTests>
    {
    }
}
