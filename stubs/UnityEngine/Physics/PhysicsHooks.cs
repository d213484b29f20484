// Stand-in for the Unity engine (UnityEngine): the physics module's hooks into the frame loop and Engine.Reset.
namespace UnityEngine.StandIn
{
    internal static partial class Hooks
    {
        static partial void PhysicsFixedStep(float fixedDeltaTime)
        {
            if (Physics.autoSimulation) Physics.Simulate(fixedDeltaTime);
        }

        static partial void ResetPhysics()
        {
            Physics.ResetState();
        }
    }
}
