using UnityEngine;

namespace TalraTia.Tech
{
    public static class Geometry
    {
        /// <summary>
        /// Returns the distance from point to the segment a-b and sets nearest to the closest point of
        /// the segment. isOnSegment tells whether the perpendicular foot falls between a and b;
        /// isOnLine whether point itself lies on the line through a and b.
        /// </summary>
        public static float NearestPointOnSegment(Vector2 a, Vector2 b, Vector2 point, out bool isOnSegment, out bool isOnLine, ref Vector2 nearest)
        {
            Vector2 ab = b - a;
            // A zero-length segment projects everything onto a.
            float t = ab.sqrMagnitude > 0f ? Vector2.Dot(point - a, ab) / ab.sqrMagnitude : 0f;
            isOnSegment = t >= 0f && t <= 1f;
            isOnLine = (a + ab * t - point).sqrMagnitude < Vector2.kEpsilon * Vector2.kEpsilon;
            nearest = a + ab * Mathf.Clamp01(t);
            return Vector2.Distance(point, nearest);
        }
    }
}
