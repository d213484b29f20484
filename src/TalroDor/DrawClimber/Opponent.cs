using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The racer on the second lane: it builds its own arm from its shape and races by itself.
    /// </summary>
    public class Opponent : PlayerBase
    {
        [SerializeField] private ArmShapeList armShape;

        protected override void Start()
        {
            base.Start();
            CreateArm(armShape.vector3List);
        }
    }
}
