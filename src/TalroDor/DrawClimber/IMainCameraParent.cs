// SKELETON
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class IMainCameraParent : MonoBehaviour
    {
        public virtual void OnGameManagerStarted() => throw new System.NotImplementedException();

        public virtual void OnGameHasStarted(bool isStarted) => throw new System.NotImplementedException();

        public virtual void OnFeverStart() => throw new System.NotImplementedException();

        public virtual void OnFeverEnd() => throw new System.NotImplementedException();

        public virtual void OnGameOver() => throw new System.NotImplementedException();

        public virtual void OnSuccess() => throw new System.NotImplementedException();

        public virtual void OnClickedStartButton() => throw new System.NotImplementedException();

        public virtual void OnClickedNextButton() => throw new System.NotImplementedException();
    }
}
