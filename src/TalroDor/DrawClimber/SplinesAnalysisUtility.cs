using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Turns splines into 2D point lists and bounds those lists, for the shape comparison and the hint line.
    /// </summary>
    public static class SplinesAnalysisUtility
    {
        /// <summary>
        /// Returns sampleCount points in world x/y, evenly spaced by length along the spline, from its
        /// first point to its last.
        /// </summary>
        public static List<Vector2> Get2DSampleFromSpline(Spline spline, int sampleCount)
        {
            List<Vector2> points = spline.nodes.ConvertAll(n => (Vector2)spline.transform.TransformPoint(n));
            float length = 0f;
            for (int i = 1; i < points.Count; i++)
            {
                length += Vector2.Distance(points[i - 1], points[i]);
            }

            List<Vector2> samples = new List<Vector2>();
            int seg = 0;
            float done = 0f;
            for (int i = 0; i < sampleCount; i++)
            {
                float d = length * i / Mathf.Max(1, sampleCount - 1);
                // Walks to the segment holding d; the last segment takes any rounding left over.
                while (seg < points.Count - 2 && done + Vector2.Distance(points[seg], points[seg + 1]) < d)
                {
                    done += Vector2.Distance(points[seg], points[seg + 1]);
                    seg++;
                }
                int next = Mathf.Min(seg + 1, points.Count - 1);
                float segLength = Vector2.Distance(points[seg], points[next]);
                samples.Add(segLength > 0f ? Vector2.Lerp(points[seg], points[next], (d - done) / segLength) : points[seg]);
            }
            return samples;
        }

        /// <summary>
        /// Clamps every point, in place, into the box from min to max.
        /// </summary>
        public static void ClampArray(List<Vector2> positions, Vector2 min, Vector2 max)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                positions[i] = Vector2.Max(min, Vector2.Min(max, positions[i]));
            }
        }

        /// <summary>
        /// Gives the bounds of the points: min x, max x, min y, max y.
        /// </summary>
        public static void GetExtremsFromArray(List<Vector2> positions, out float minX, out float maxX, out float minY, out float maxY)
        {
            minX = minY = float.MaxValue;
            maxX = maxY = float.MinValue;
            foreach (Vector2 p in positions)
            {
                minX = Mathf.Min(minX, p.x);
                maxX = Mathf.Max(maxX, p.x);
                minY = Mathf.Min(minY, p.y);
                maxY = Mathf.Max(maxY, p.y);
            }
        }
    }
}
