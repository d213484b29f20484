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
        /// Returns sampleCount points in the spline's own x/y (as drawn or authored, wherever the
        /// spline stands), evenly spaced by length along it, from its first point to its last.
        /// </summary>
        public static List<Vector2> Get2DSampleFromSpline(Spline spline, int sampleCount)
        {
            List<Vector3> points = spline.nodes.ConvertAll(n => (Vector3)(Vector2)n);
            float length = PolylineLength(points);
            List<float> distances = new List<float>();
            for (int i = 0; i < sampleCount; i++)
            {
                distances.Add(length * i / Mathf.Max(1, sampleCount - 1));
            }
            return PointsAtDistances(points, distances).ConvertAll(p => (Vector2)p);
        }

        /// <summary>
        /// Length of the line through the points, in order.
        /// </summary>
        public static float PolylineLength(List<Vector3> points)
        {
            float length = 0f;
            for (int i = 1; i < points.Count; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
            }
            return length;
        }

        /// <summary>
        /// The point at each distance (growing) along the line through the points, from its first point.
        /// </summary>
        public static List<Vector3> PointsAtDistances(List<Vector3> line, IEnumerable<float> distances)
        {
            List<Vector3> points = new List<Vector3>();
            int seg = 0;
            float done = 0f;
            foreach (float d in distances)
            {
                // Walks to the segment holding d; the last segment takes any rounding left over.
                while (seg < line.Count - 2 && done + Vector3.Distance(line[seg], line[seg + 1]) < d)
                {
                    done += Vector3.Distance(line[seg], line[seg + 1]);
                    seg++;
                }
                int next = Mathf.Min(seg + 1, line.Count - 1);
                float segLength = Vector3.Distance(line[seg], line[next]);
                points.Add(segLength > 0f ? Vector3.Lerp(line[seg], line[next], (d - done) / segLength) : line[seg]);
            }
            return points;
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
