// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): BaseFinger and Gesture data (no input is read).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float actionTime;
        public float deltaTime;
        public Camera pickedCamera;
        public GameObject pickedObject;
        public bool isGuiCamera;
        public bool isOverGui;
        public GameObject pickedUIElement;
    }

    public class Gesture : BaseFinger
    {
        public Vector2 swipeVector;
        public float swipeLength;
        public float deltaPinch;
        public float twistAngle;
        public float twoFingerDistance;

        // The touch position at depth z in front of the main camera.
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Camera cam = Camera.main;
            Vector3 screen = new Vector3(position.x, position.y, z);
            return cam != null ? cam.ScreenToWorldPoint(screen) : screen;
        }
    }
}
