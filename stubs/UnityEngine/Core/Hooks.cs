// Stand-in for the Unity engine (UnityEngine.StandIn): hook points between the stand-in's modules (core part).
namespace UnityEngine.StandIn
{
    internal static partial class Hooks
    {
        static partial void PhysicsFixedStep(float fixedDeltaTime);         // if Physics.autoSimulation, Physics.Simulate(dt)
        static partial void TweensUpdate(float deltaTime, float unscaledDeltaTime, bool isFixedStep);
        static partial void ResetPhysics();
        static partial void ResetTweens();
        static partial void ResetUI();       // I2 current language, etc.
        static partial void ResetSdk();
        static partial void ResetBase();     // PlayerPrefs cache dropped so it re-reads its file, Random, Social
        internal static void FixedStepModules(float dt) { PhysicsFixedStep(dt); TweensUpdate(dt, dt, true); }
        internal static void FrameModules(float dt, float unscaledDt) { TweensUpdate(dt, unscaledDt, false); }
        internal static void ResetModules() { ResetPhysics(); ResetTweens(); ResetUI(); ResetSdk(); ResetBase(); }

        // Sends a Unity message (e.g. "OnTriggerEnter" with a Collider) to every enabled MonoBehaviour on go
        // (private/inherited methods too); arg may be null for parameterless messages.
        internal static void SendMessage(GameObject go, string message, object arg)
        {
            if (Object.IsNull(go) || go.m_IsAsset) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed) Runtime.SendMessage(mb, message, arg);
        }
    }
}
