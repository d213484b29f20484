// Stand-in for the Unity engine (UnityEngine): Camera (projection between world, screen and viewport).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_Aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public RenderTexture targetTexture { get; set; }

        // Screen aspect unless set.
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
            set { m_Aspect = value; }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // First enabled camera tagged MainCamera on an active object, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c == null || !c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Camera space: x right, y up, z along the view direction (scale ignored, as Unity's view matrix).
        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

        // Half extents of the view at distance z (1 for perspective scale, orthographicSize for orthographic).
        Vector2 HalfExtents(float z)
        {
            float hy = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector2(hy * aspect, hy);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = ToCamera(position);
            float z = orthographic || Math.Abs(l.z) > 1e-7f ? l.z : 1e-7f;
            Vector2 he = HalfExtents(z);
            return new Vector3((l.x / he.x + 1f) * 0.5f, (l.y / he.y + 1f) * 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 he = HalfExtents(position.z);
            return FromCamera(new Vector3((position.x * 2f - 1f) * he.x, (position.y * 2f - 1f) * he.y, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(pixelWidth > 0 ? position.x / pixelWidth : 0f, pixelHeight > 0 ? position.y / pixelHeight : 0f, position.z);
        }
    }
}
