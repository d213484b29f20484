using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Base of the camera rig: the game-flow callbacks it is wired to. The base rig has nothing
    /// to do on them; a rig overrides the ones it reacts to.
    /// </summary>
    public class IMainCameraParent : MonoBehaviour
    {
        public virtual void OnGameManagerStarted() { }

        public virtual void OnGameHasStarted(bool isStarted) { }

        public virtual void OnFeverStart() { }

        public virtual void OnFeverEnd() { }

        public virtual void OnGameOver() { }

        public virtual void OnSuccess() { }

        public virtual void OnClickedStartButton() { }

        public virtual void OnClickedNextButton() { }
    }
}
