/*
 * Empty settings asset, reached as IGlobalVariables.instance once INIT has run.
 */
namespace TalroDor.Internal.Settings
{
    public class IGlobalVariables : SOSingleton<IGlobalVariables>
    {
    }
}
