/*
 * Exercises the spline-tracing pieces through an engine test harness. Shapes are built from flat
 * coordinate arrays and handed to a comparer whose result event is captured as a list of booleans.
 * The tests check scores and pass thresholds, the analyser's flow across start screen, race and
 * drawing board, the hint line's sampling and alpha pulse, and the plane's flash. They also cover
 * the sampling utilities, segment geometry, Bezier extraction and level-portion building. Several
 * tests deactivate an object, add components, assign fields and only then activate it, so that
 * anything run on activation sees the assigned fields.
 */
using System.Collections.Generic;
using PathologicalGames;
using TalraTia.Tech;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.SymmetryDrawing;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shape to trace, its comparison with the drawing, the hint line and the drawing plane's flash.
    /// </summary>
    public class SplineTests : EngineTest
    {
        /// <summary>
        /// Closed outline in a unit box from -0.5 to 0.5: five x,y pairs, with the first point
        /// repeated at the end; Shape scales and places it.
        /// </summary>
        static readonly float[] Square = { -.5f, -.5f, .5f, -.5f, .5f, .5f, -.5f, .5f, -.5f, -.5f };
        /// <summary>
        /// Three points, open at the top.
        /// </summary>
        static readonly float[] V = { -.5f, .5f, 0f, -.5f, .5f, .5f };
        /// <summary>
        /// Four points: top edge, diagonal, bottom edge.
        /// </summary>
        static readonly float[] Z = { -.5f, .5f, .5f, .5f, -.5f, -.5f, .5f, -.5f };

        /// <summary>A shape drawn inside the comparer's fixed grid (x -4..4, y -7..-2) unless drawn elsewhere.</summary>
        static Spline Shape(float[] xy, float x = 0f, float y = -4.5f, float size = 3f)
        {
            // Each call makes a new GameObject, so every Shape is a distinct spline instance; the
            // NotSame check on the reference spline relies on this.
            Spline s = new GameObject("shape").AddComponent<Spline>();
            // Example: Square with the defaults (x 0, y -4.5, size 3) gives a first node of (-1.5,
            // -6, 0) and a third of (1.5, -3, 0), inside the grid's x -4..4 and y -7..-2.
            for (int i = 0; i < xy.Length; i += 2) s.nodes.Add(new Vector3(x + size * xy[i], y + size * xy[i + 1], 0f));
            return s;
        }

        /// <summary>Wires a listener to the event as a scene would.</summary>
        static void Listen(AAGameEventSplineBool ev, UnityAction<Spline, bool> call)
        {
            GameObject go = new GameObject("listener");
            // Kept inactive until gameEvent and Action are assigned, so whatever the listener does
            // on enable runs with both fields set.
            go.SetActive(false);
            AAGameEventListenerSplineBool listener = go.AddComponent<AAGameEventListenerSplineBool>();
            UnityEventSplineBool action = new UnityEventSplineBool();
            action.AddListener(call);
            // Engine.Set assigns fields by name that the test does not set directly.
            Engine.Set(listener, "gameEvent", ev);
            Engine.Set(listener, "Action", action);
            go.SetActive(true);
        }

        /// <summary>
        /// Tests keep the returned handler to flip DRAWING_OBSTACLE mid-test; the comparer and
        /// analyser pick up the change without being handed the handler.
        /// </summary>
        static ABTestHandler Flags(bool drawingObstacle)
        {
            ABTestHandler ab = new GameObject("ab").AddComponent<ABTestHandler>();
            ab.DRAWING_OBSTACLE = drawingObstacle;
            return ab;
        }

        static SplineComparer Comparer(List<bool> results)
        {
            SplineComparer comparer = new GameObject("comparer").AddComponent<SplineComparer>();
            // A fresh event asset per comparer; the listener appends each pass flag, so results
            // follow the order of the comparisons that raised the event.
            comparer.OnComparisonDone = ScriptableObject.CreateInstance<AAGameEventSplineBool>();
            Listen(comparer.OnComparisonDone, (s, pass) => results.Add(pass));
            return comparer;
        }

        static LineRendererFromSpline Hint()
        {
            LineRendererFromSpline hint = new GameObject("hint").AddComponent<LineRendererFromSpline>();
            // The line sits on its own object, so hiding the hint is observed through that
            // object's activeSelf.
            hint.LineRenderer = new GameObject("line").AddComponent<LineRenderer>();
            return hint;
        }

        [Fact]
        public void SameShapeElsewhereOrLargerPassesOnTheScaledGridAnotherShapeOrAStraightOneFails()
        {
            Flags(false);
            List<bool> results = new List<bool>();
            SplineComparer comparer = Comparer(results);
            comparer.ReferenceSpline = Shape(Square);

            // The same square moved to (6, 10) and doubled in size scores exactly 1: neither
            // position nor size affects the score.
            comparer.ComparedSpline = Shape(Square, 6f, 10f, 6f);
            Assert.Equal(1f, comparer.Compare());
            comparer.ComparedSpline = Shape(V);
            Assert.True(comparer.Compare() < 0.7f);
            // A perfectly straight shape has no width to scale by.
            comparer.ReferenceSpline = Shape(new[] { 0f, -.5f, 0f, .5f });
            comparer.ComparedSpline = Shape(Square);
            Assert.True(comparer.Compare() < 0.7f);

            // With the flag off, a score of 1 passes, while the V and the square against a
            // straight reference, both below 0.7, fail.
            Assert.Equal(new[] { true, false, false }, results);
        }

        [Fact]
        public void PassThresholdIsHigherUnderTheDrawingObstacleFlag()
        {
            ABTestHandler ab = Flags(false);
            List<bool> results = new List<bool>();
            SplineComparer comparer = Comparer(results);
            comparer.ReferenceSpline = Shape(Square);
            // A Z over the square covers its top and bottom: a score between the two thresholds.
            comparer.ComparedSpline = Shape(Z, 0.3f);

            float score = comparer.Compare();
            // Same two shapes compared again with the flag on: a score of 0.7 to 0.7499 passes
            // with the flag off and fails with it on, so the stricter threshold lies above that
            // range.
            ab.DRAWING_OBSTACLE = true;
            comparer.Compare();

            Assert.InRange(score, 0.7f, 0.7499f);
            Assert.Equal(new[] { true, false }, results);
        }

        [Fact]
        public void AnalyserLoopsOnTheStartScreenComparesOnlyThePlayerAndHintsAfterAFailOnABoard()
        {
            // With the flag on, GetRandomSpline draws from SplinesToAnalysis; with it off, from
            // SplinesToAnalysisV2. Each list holds one shape, so the choice is deterministic.
            ABTestHandler ab = Flags(true);
            Spline obstacleShape = Shape(V), square = Shape(Square);
            GameObject go = new GameObject("analyser");
            go.SetActive(false);
            PlayerSplineAnalyser analyser = go.AddComponent<PlayerSplineAnalyser>();
            analyser.SplinesToAnalysis = new List<Spline> { obstacleShape };
            analyser.SplinesToAnalysisV2 = new List<Spline> { square };
            List<bool> results = new List<bool>();
            analyser.Comparer = Comparer(results);
            analyser.RendererFromSpline = Hint();
            go.SetActive(true);
            GameObject hintLine = analyser.RendererFromSpline.LineRenderer.gameObject;

            Assert.Same(obstacleShape, analyser.GetRandomSpline());
            ab.DRAWING_OBSTACLE = false;
            Assert.Same(square, analyser.GetRandomSpline());

            // Start screen: each attempt is compared with a fresh copy of the shape, no hint.
            analyser.OnStartClicked();
            // The call with false adds no result, so only the two calls with true reach the
            // comparer: the V fails and the square passes.
            analyser.CompareDrawings(Shape(Square), false);
            analyser.CompareDrawings(Shape(V), true);
            Spline first = analyser.Comparer.ReferenceSpline;
            analyser.CompareDrawings(Shape(Square), true);
            Assert.NotSame(first, analyser.Comparer.ReferenceSpline);
            Assert.Equal(new[] { false, true }, results);
            Assert.False(hintLine.activeSelf);

            // After the race starts, even a call with true adds no result; the count stays at 2.
            analyser.OnRaceStarted();
            analyser.CompareDrawings(Shape(V), true);
            Assert.Equal(2, results.Count);

            // A drawing board: a failed tracing re-raises a new shape, which comes with the hint.
            GameObject gmGo = new GameObject("gm");
            gmGo.SetActive(false);
            GameManager gm = gmGo.AddComponent<GameManager>();
            GameManager.instance = gm;
            gm.smoothLookAt = new GameObject("cam").AddComponent<SmoothLookAtConstraint>();
            Engine.Set(gm, "drawText", new GameObject("draw text").transform);
            DrawingBoard board = new GameObject("board").AddComponent<DrawingBoard>();
            board.OnPlayerReachedDrawingBoard = ScriptableObject.CreateInstance<AAGameEventSplineBool>();
            board.LineRenderer = Hint();
            board.DoorAnim = board.gameObject.AddComponent<Animator>();
            board.DoorPivot = board.gameObject.AddComponent<BoxCollider>();
            board.CameraPosition = board.CameraTargetPoint = board.PlayerPos = board.transform;
            Listen(board.OnPlayerReachedDrawingBoard, analyser.OnReachedDrawingBoard);
            Listen(analyser.Comparer.OnComparisonDone, board.OnDrawingDone);
            // One step lets the new components start before the player enters.
            Engine.Step();
            GameObject player = new GameObject("player");
            player.SetActive(false);

            // Entering raises a shape with no hint shown. The failing V brings the hint up, and a
            // passing square at (2, -3), size 2 (x 1..3, y -4..-2), hides it again.
            board.DoPlayerEntered(player.AddComponent<Player>());
            Assert.False(hintLine.activeSelf);
            analyser.CompareDrawings(Shape(V), true);
            Assert.True(hintLine.activeSelf);
            analyser.CompareDrawings(Shape(Square, 2f, -3f, 2f), true);
            Assert.False(hintLine.activeSelf);
            Assert.Equal(new[] { false, true, false, true }, results);
        }

        [Fact]
        public void HintLineLays20CentredSamplesAndPulsesItsAlphaUntilHidden()
        {
            LineRendererFromSpline hint = Hint();
            // The square spans 4..6 on both axes, yet the asserted positions span -1..1: the 20
            // samples are centred on the origin and keep the shape's size.
            hint.Spline = Shape(Square, 5f, 5f, 2f);
            hint.Animated = true;
            hint.Draw();
            hint.Draw(); // drawn again: still one pulse, which Hide stops

            LineRenderer line = hint.LineRenderer;
            Assert.Equal(20, line.positionCount);
            Vector3 min = Vector3.one * 99f, max = -min;
            for (int i = 0; i < 20; i++)
            {
                min = Vector3.Min(min, line.GetPosition(i));
                max = Vector3.Max(max, line.GetPosition(i));
            }
            Assert.Equal(new Vector3(-1f, -1f, 0f), min);
            Assert.Equal(new Vector3(1f, 1f, 0f), max);

            float low = 1f, high = 0f;
            // 150 steps of 0.02 s give three seconds of simulated time; the alpha at the
            // gradient's midpoint swings between about 0.4 and 0.9.
            for (int i = 0; i < 150; i++)
            {
                Engine.Step(0.02f);
                float a = line.colorGradient.Evaluate(0.5f).a;
                low = Mathf.Min(low, a);
                high = Mathf.Max(high, a);
            }
            Assert.InRange(low, 0.4f, 0.45f);
            Assert.InRange(high, 0.85f, 0.9f);

            // Half a second after Hide, the line object is inactive and the alpha no longer
            // changes, so the pulse has stopped.
            hint.Hide();
            float hidden = line.colorGradient.Evaluate(0.5f).a;
            Engine.Run(0.5f);
            Assert.False(line.gameObject.activeSelf);
            Assert.Equal(hidden, line.colorGradient.Evaluate(0.5f).a);
        }

        [Fact]
        public void DrawingPlaneFlashesGreenOnPassAndRedWithAPunchOnFailThenWhite()
        {
            GameObject go = new GameObject("plane");
            // Inactive until PlaneMat is assigned.
            go.SetActive(false);
            Renderer plane = go.AddComponent<MeshRenderer>();
            DrawingPlaneAnimationsHandler handler = go.AddComponent<DrawingPlaneAnimationsHandler>();
            handler.PlaneMat = new Material(Shader.Find("Standard"));
            go.SetActive(true);

            // Each outcome runs 60 steps of 0.0125 s, 0.75 s in all. The peak is the colour with
            // the lowest blue, the most saturated moment, since white has full blue. The punch is
            // the largest deviation of scale from one.
            foreach (bool pass in new[] { true, false })
            {
                handler.OnDrawingDone(null, pass);
                Color peak = Color.white;
                float punch = 0f;
                for (int i = 0; i < 60; i++)
                {
                    Engine.Step(0.0125f);
                    Color c = plane.material.color;
                    if (c.b < peak.b) peak = c;
                    punch = Mathf.Max(punch, (plane.transform.localScale - Vector3.one).magnitude);
                }
                Assert.True(pass ? peak.g > 0.9f && peak.r < 0.1f : peak.r > 0.9f && peak.g < 0.1f);
                // Only a fail deforms the scale by more than 0.01; both outcomes end white at unit
                // scale.
                Assert.Equal(!pass, punch > 0.01f);
                Assert.Equal(Color.white, plane.material.color);
                Assert.Equal(Vector3.one, plane.transform.localScale);
            }

            // No plane material in the inspector: the flash still rests at the plane's own scale.
            GameObject bare = new GameObject("bare plane");
            // The material is set only as the renderer's shared material, and the handler is added
            // to an already active object.
            bare.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            bare.AddComponent<DrawingPlaneAnimationsHandler>().OnDrawingDone(null, false);
            Engine.Run(0.75f);
            Assert.Equal(Vector3.one, bare.transform.localScale);
        }

        [Fact]
        public void SamplesAreEvenlySpacedInTheSplinesOwnSpaceThenBoundedAndClamped()
        {
            // An L of legs 4 and 2 at (10, 0): 6 units long, wherever its object stands.
            Spline l = Shape(new[] { 0f, 2f, 0f, 0f, 1f, 0f }, 10f, 0f, 2f);
            // Moving the object and tripling its scale leaves the samples unchanged, so they are
            // in the spline's local space.
            l.transform.position = new Vector3(48f, 3f, 0f);
            l.transform.localScale = Vector3.one * 3f;
            List<Vector2> samples = SplinesAnalysisUtility.Get2DSampleFromSpline(l, 7);

            // Seven samples over a length of 6 are 1 apart: sample 4 lands on the corner (10, 0)
            // after 4 units down, and sample 6 on the end (12, 0).
            Assert.Equal(7, samples.Count);
            Assert.Equal(new Vector2(10f, 4f), samples[0]);
            Assert.Equal(new Vector2(10f, 0f), samples[4]);
            Assert.Equal(new Vector2(12f, 0f), samples[6]);
            for (int i = 1; i < 7; i++) Assert.Equal(1f, Vector2.Distance(samples[i - 1], samples[i]), 3);

            SplinesAnalysisUtility.GetExtremsFromArray(samples, out float minX, out float maxX, out float minY, out float maxY);
            Assert.Equal(new[] { 10f, 12f, 0f, 4f }, new[] { minX, maxX, minY, maxY });

            // Clamping to x 11..20 and y 1..3 moves (10, 4) to (11, 3) and (12, 0) to (12, 1).
            SplinesAnalysisUtility.ClampArray(samples, new Vector2(11f, 1f), new Vector2(20f, 3f));
            Assert.Equal(new Vector2(11f, 3f), samples[0]);
            Assert.Equal(new Vector2(12f, 1f), samples[6]);
        }

        [Fact]
        public void NearestPointOnSegmentGivesDistanceFlagsAndPoint()
        {
            Vector2 nearest = Vector2.zero;
            // Point (1, 2) above the segment from (0, 0) to (4, 0): the distance is 2, the nearest
            // point is (1, 0), and it is flagged on the segment but not on the line.
            Assert.Equal(2f, Geometry.NearestPointOnSegment(Vector2.zero, new Vector2(4f, 0f), new Vector2(1f, 2f), out bool onSegment, out bool onLine, ref nearest));
            Assert.Equal((new Vector2(1f, 0f), true, false), (nearest, onSegment, onLine));

            // Point (9, 0), collinear but past the end: the distance is 5 from the endpoint (4,
            // 0), and the two flags swap.
            Assert.Equal(5f, Geometry.NearestPointOnSegment(Vector2.zero, new Vector2(4f, 0f), new Vector2(9f, 0f), out onSegment, out onLine, ref nearest));
            Assert.Equal((new Vector2(4f, 0f), false, true), (nearest, onSegment, onLine));
        }

        [Fact]
        public void BezierCurveRunsThroughItsNodesAndExtractsByLength()
        {
            // Three nodes at x 0, 5 and 10 lie on one line, giving a length of 10.
            BezierCurve curve = new GameObject("curve").AddComponent<BezierCurve>();
            curve.bezierNodes = new Component[3];
            for (int i = 0; i < 3; i++)
            {
                curve.bezierNodes[i] = new GameObject("node").transform;
                curve.bezierNodes[i].transform.position = new Vector3(5f * i, 0f, 0f);
            }
            Assert.Equal(10f, curve.GetCurveLength(), 3);

            // Steps of 3 give four points; with true the last reaches the end at 10, and with
            // false the second sits at x 3.
            List<Vector3> stretched = curve.CurveExtract(3f, true);
            Assert.Equal(4, stretched.Count);
            Assert.Equal(new Vector3(10f, 0f, 0f), stretched[3]);
            Assert.Equal(3, curve.CurveExtract(3f, false)[1].x, 3);
            // List distances add up: 2 then 5 puts the second point at 7. With true, the total of
            // 5 is stretched to the length of 10, so 2 and 3 land at 4 and 10.
            Assert.Equal(new Vector3(7f, 0f, 0f), curve.CurveExtract(new List<float> { 2f, 5f }, false)[1]);
            Assert.Equal(new Vector3(10f, 0f, 0f), curve.CurveExtract(new List<float> { 2f, 3f }, true)[1]);
            // A linear ease from 0 to 1 returns its time unchanged.
            Assert.Equal(0.25f, Easing.Ease(EaseType.Linear, 0f, 1f, 0.25f));
        }

        [Fact]
        public void PortionBuildLaysPiecesAlongItsSplineAndClearRemovesThem()
        {
            GameObject piece = Assets.Prefab("piece", g => g.AddComponent<MeshRenderer>());
            GameObject root = new GameObject("portion");
            LevelPortion portion = root.AddComponent<LevelPortion>();
            new GameObject("end").AddComponent<PortionEnd>().transform.SetParent(root.transform);
            // An L-shaped path from (0, 0) to (2, 0) to (2, 2), 4 units long, under the portion
            // root beside its PortionEnd.
            Spline s = Shape(new[] { 0f, 0f, 2f, 0f, 2f, 2f }, 0f, 0f, 1f);
            s.transform.SetParent(root.transform);
            s.gameObject.AddComponent<MeshAlongSplineV2>().meshPrefab = new List<GameObject> { piece };
            s.gameObject.AddComponent<MeshAlongSpline>().meshPrefab = piece;
            s.gameObject.AddComponent<PrefabAlongSpline>().prefab = piece;

            portion.Build();
            // Build runs twice; the counts of 4 benders, 2 collider containers and 7 renderers are
            // checked after one step.
            portion.Build();
            Engine.Step();
            MeshBender[] pieces = root.GetComponentsInChildren<MeshBender>();
            Assert.Equal(4, pieces.Length);
            Assert.Equal(2, root.GetComponentsInChildren<SplineMeshColliderContainer>().Length);
            Assert.Equal(7, root.GetComponentsInChildren<MeshRenderer>().Length);
            // The second piece's local (0.5, 0, 0) maps to the path's end at (2, 2, 0).
            Assert.Equal(new Vector3(2f, 2f, 0f), pieces[1].transform.TransformPoint(new Vector3(0.5f, 0f, 0f)));
            Assert.False(portion.portionIsCleared());

            // Clear leaves no MeshRenderer anywhere under the portion root.
            portion.Clear();
            Assert.Empty(root.GetComponentsInChildren<MeshRenderer>());
        }
    }
}
