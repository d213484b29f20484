// Stand-in hook (UnityEngine.StandIn.Hooks): resets the UI module's static state (event system, I2 current language).
namespace UnityEngine.StandIn
{
    internal static partial class Hooks
    {
        static partial void ResetUI()
        {
            global::UnityEngine.EventSystems.EventSystem.current = null;
            global::I2.Loc.LocalizationManager.ResetToDefault();
        }
    }
}
