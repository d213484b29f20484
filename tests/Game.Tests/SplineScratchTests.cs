using System;
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class SplineScratchTests : EngineTest
    {
        readonly ITestOutputHelper _out;
        public SplineScratchTests(ITestOutputHelper o) { _out = o; }

        static Spline Shape(Vector3 pos, float size, params float[] xy)
        {
            var s = new GameObject("shape").AddComponent<Spline>();
            s.transform.position = pos;
            s.transform.localScale = Vector3.one * size;
            for (int i = 0; i < xy.Length; i += 2) s.nodes.Add(new Vector3(xy[i], xy[i + 1], 0f));
            return s;
        }

        [Fact]
        public void Explore()
        {
            new GameObject("ab").AddComponent<ABTestHandler>();
            var ev = ScriptableObject.CreateInstance<AAGameEventSplineBool>();
            var cmp = new GameObject("cmp").AddComponent<SplineComparer>();
            cmp.OnComparisonDone = ev;
            float[] square = { -.5f, -.5f, .5f, -.5f, .5f, .5f, -.5f, .5f, -.5f, -.5f };
            var shapes = new Dictionary<string, float[]> {
                { "square", square },
                { "Z", new float[] { -.5f, .5f, .5f, .5f, -.5f, -.5f, .5f, -.5f } },
                { "V", new float[] { -.5f, .5f, 0f, -.5f, .5f, .5f } },
                { "X", new float[] { -.5f, -.5f, .5f, .5f, .5f, -.5f, -.5f, .5f } },
                { "U", new float[] { -.5f, .5f, -.5f, -.5f, .5f, -.5f, .5f, .5f } },
                { "C", new float[] { .5f, .5f, -.5f, .5f, -.5f, -.5f, .5f, -.5f } },
                { "L", new float[] { -.5f, .5f, -.5f, -.5f, .5f, -.5f } },
                { "tri", new float[] { -.5f, -.5f, .5f, -.5f, 0f, .5f, -.5f, -.5f } },
            };
            cmp.ReferenceSpline = Shape(new Vector3(0, -4.5f, 0), 3f, square);
            foreach (var kv in shapes)
            {
                cmp.ComparedSpline = Shape(new Vector3(0, -4.5f, 0), 3f, kv.Value);
                float a = cmp.Compare();
                cmp.ComparedSpline = Shape(new Vector3(6, 10, 0), 6f, kv.Value);
                float b = cmp.Compare();
                cmp.ComparedSpline = Shape(new Vector3(0.3f, -4.5f, 0), 3f, kv.Value);
                float c = cmp.Compare();
                _out.WriteLine($"{kv.Key}: same place {a}, elsewhere {b}, shifted {c}");
            }
        }
    }
}
