// SKELETON
using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class Robot : MonoBehaviour
    {
        public void Setup(GlobalFloat legRotationSpeed, GlobalFloat minForwardDirection, GlobalFloat steepGroundSpeed) => throw new System.NotImplementedException();

        public void DoUpdate() => throw new System.NotImplementedException();

        public void OnHandsCreated(PlayerBase playerBase) => throw new System.NotImplementedException();

        public void OnLeftFootDestroyed(bool isPlayer) => throw new System.NotImplementedException();

        public void OnRightFootDestroyed(bool isPlayer) => throw new System.NotImplementedException();
    }
}
