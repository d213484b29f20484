// Stand-in hook for the SDK stand-ins: Engine.Reset puts their state back to defaults and re-creates the singletons.
using Obdatec;
using Obdatec.Extend;
using Voodoo.Sauce.Internal.CrossPromo;

namespace UnityEngine.StandIn
{
    internal static partial class Hooks
    {
        static partial void ResetSdk()
        {
            VoodooSauce.Reset();
            MoPubManager.Reset();
            ResizeCrossPromo.PushItemEvent = null;
            ADBase.ResetState();
            CoreBase.ResetState();
            ToolBase.Toasts.Clear();
            SdkSettings.Current = null;
            foreach (var create in SdkSingletons.Recreate.ToArray())
            {
                create();
            }
        }
    }
}
