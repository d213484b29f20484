// Stand-in for Unity UI: Canvas, CanvasGroup, RectTransformUtility (UnityEngine); GraphicRaycaster (UnityEngine.UI).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Only the camera is kept here; Unity's Canvas also has a render mode, sorting and a scale
        /// factor, none of which exist here.
        /// </summary>
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public static class RectTransformUtility
    {
        // Null camera (overlay canvas): plain 2D maths on the rect's world position and scale.
        // With a camera: the screen ray is intersected with the rect's plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null)
            {
                return false;
            }
            if (cam == null)
            {
                Vector3 p = rect.position;
                Vector3 s = rect.lossyScale;
                if (s.x == 0f || s.y == 0f)
                {
                    return false;
                }
                // Rotation is ignored here, unlike Unity, which even without a camera casts a
                // forward ray onto the rect's plane and maps the hit through the full inverse
                // transform.
                localPoint = new Vector2((screenPoint.x - p.x) / s.x, (screenPoint.y - p.y) / s.y);
                return true;
            }
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0f);
            if (rect == null)
            {
                return false;
            }
            if (cam == null)
            {
                worldPoint.z = rect.position.z;
                return true;
            }
            Vector3 a = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
            Vector3 b = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2f));
            Vector3 dir = b - a;
            Vector3 normal = rect.rotation * Vector3.forward;
            float denom = Vector3.Dot(dir, normal);
            if (Mathf.Abs(denom) < 1e-6f)
            {
                return false;
            }
            float t = Vector3.Dot(rect.position - a, normal) / denom;
            worldPoint = a + dir * t;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
