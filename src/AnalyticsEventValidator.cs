/*
 * Empty settings asset; INIT makes it AnalyticsEventValidator.instance.
 */
namespace TalroDor.Internal.Settings
{
    public class AnalyticsEventValidator : SOSingleton<AnalyticsEventValidator>
    {
    }
}
