using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.DrawClimber
{
    public class OpenCVWebCam : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Cascade filename.
        /// </summary>
        protected static readonly string LBP_CASCADE_FILENAME = "lbpcascade_frontalface.xml";
        /// <summary>
        /// Inspector references; the shown methods never read these.
        /// </summary>
        public Material playerHeadMaterial;
        public RawImage rawImage;
        /// <summary>
        /// Hidden from the inspector and set from code; nothing shown reads it.
        /// </summary>
        [HideInInspector] public bool isUsingRawImage;
        #endregion
        #region Lifecycle
        void Start()
        {
            
        }
        public void OnWebCamTextureToMatHelperInitialized()
        {
        }

        public void UpdateRawImage(RawImage image)
        {
        }

        public void OnWebCamTextureToMatHelperDisposed()
        {
        }

        public void DoUpdate()
        {
        }
        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            
        }
        #endregion

        #region Control
        /// <summary>
        /// Raises the back button click event.
        /// </summary>
        public void OnBackButtonClick()
        {
            // Loads this scene by name; it must be in the build settings or the load fails.
            SceneManager.LoadScene("OpenCVForUnityExample");
        }

        /// <summary>
        /// Raises the play button click event.
        /// </summary>
        public void OnPlayButtonClick()
        {
        }

        /// <summary>
        /// Raises the pause button click event.
        /// </summary>
        public void OnPauseButtonClick()
        {

        }

        /// <summary>
        /// Raises the stop button click event.
        /// </summary>
        public void OnStopButtonClick()
        {
        }

        /// <summary>
        /// Raises the change camera button click event.
        /// </summary>
        public void OnChangeCameraButtonClick()
        {

        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Smoothing factors and zoom setting for following a detected face; nothing shown reads
        /// them.
        /// </summary>
        public float lerpForScale = 0.1f;
        public float lerpForPos = 0.25f;
        public float zoomRatio = 1f;
        /// <summary>
        /// Default capture size of 320×240.
        /// </summary>
        private float webCamWidth=320;
        private float webCamHeight=240;
        #endregion
        private Vector2 posLerp;
        private Vector2 scaleLerp;
        private bool isLerpStarted;
        private float scale;

        private Vector3 center;
    }
}
