using System.Collections.Generic;
using TalroDor.Internal.Spline;
using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    /// <summary>
    /// Smooth curve through the nodes' positions: one cubic Bezier segment between neighbouring nodes,
    /// its handles taken from the nodes around it, measured along a fine polyline.
    /// </summary>
    public class BezierCurve : MonoBehaviour
    {
        const int StepsPerSegment = 20;

        public Component[] bezierNodes;

        public float GetCurveLength()
        {
            return SplinesAnalysisUtility.PolylineLength(Polyline());
        }

        /// <summary>
        /// Points every precision units along the curve from its start. Stretched, the spacing is
        /// adjusted so the last point lands on the curve's end.
        /// </summary>
        public List<Vector3> CurveExtract(float precision, bool stretch)
        {
            float length = GetCurveLength();
            int count = Mathf.FloorToInt(length / precision);
            if (stretch)
            {
                count = Mathf.Max(1, Mathf.RoundToInt(length / precision));
                precision = length / count;
            }
            List<float> gaps = new List<float> { 0f };
            for (int i = 0; i < count; i++)
            {
                gaps.Add(precision);
            }
            return CurveExtract(gaps, false);
        }

        /// <summary>
        /// One point per entry, each entry being the distance along the curve from the previous point
        /// (the first from the start); the list is turned into running distances in place. Stretched,
        /// the distances are scaled so the last point lands on the curve's end. Points past the end stay
        /// on the end.
        /// </summary>
        public List<Vector3> CurveExtract(List<float> lengths, bool stretch)
        {
            for (int i = 1; i < lengths.Count; i++)
            {
                lengths[i] += lengths[i - 1];
            }
            if (stretch && lengths.Count > 0 && lengths[lengths.Count - 1] > 0f)
            {
                float scale = GetCurveLength() / lengths[lengths.Count - 1];
                for (int i = 0; i < lengths.Count; i++)
                {
                    lengths[i] *= scale;
                }
            }
            return SplinesAnalysisUtility.PointsAtDistances(Polyline(), lengths);
        }

        List<Vector3> Polyline()
        {
            List<Vector3> line = new List<Vector3>();
            int last = bezierNodes.Length - 1;
            for (int i = 0; i < last; i++)
            {
                Vector3 p0 = bezierNodes[i].transform.position;
                Vector3 p1 = bezierNodes[i + 1].transform.position;
                // Catmull-Rom style handles: a sixth of the chord between the neighbours.
                Vector3 c0 = p0 + (p1 - bezierNodes[Mathf.Max(i - 1, 0)].transform.position) / 6f;
                Vector3 c1 = p1 - (bezierNodes[Mathf.Min(i + 2, last)].transform.position - p0) / 6f;
                for (int s = 0; s < StepsPerSegment; s++)
                {
                    float t = s / (float)StepsPerSegment;
                    float u = 1f - t;
                    line.Add(u * u * u * p0 + 3f * u * u * t * c0 + 3f * u * t * t * c1 + t * t * t * p1);
                }
            }
            if (last >= 0)
            {
                line.Add(bezierNodes[last].transform.position);
            }
            return line;
        }
    }
}
