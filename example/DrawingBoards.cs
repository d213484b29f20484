using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.StandIn;
using static GameScenes;

/// <summary>
/// The drawing boards, as the engine would load them: the pooled board prefab the level puts at a
/// checkpoint, and in the game scene the shape analyser with its comparer and the coins of the
/// drawing area. Board makes the event assets and the shapes (with the other project assets), drawn
/// inside the drawing area the comparer's fixed grid covers (x -4..4, y -7..-2).
/// </summary>
public static class DrawingBoards
{
    public static AAGameEventSplineBool OnReachedBoard, OnComparisonDone;
    public static List<Spline> Shapes;

    // Scene objects of the last load.
    public static PlayerSplineAnalyser Analyser;
    public static DrawingCoinsHandler Coins;

    /// <summary>
    /// The board: its trigger, the door behind it, the camera points and the line showing the shape.
    /// </summary>
    public static void Board(TimedFXPoolObject prefab)
    {
        OnReachedBoard = ScriptableObject.CreateInstance<AAGameEventSplineBool>();
        OnComparisonDone = ScriptableObject.CreateInstance<AAGameEventSplineBool>();
        Shapes = new List<Spline>
        {
            Shape("Square", new Vector3(-2f, -6f), new Vector3(2f, -6f), new Vector3(2f, -3f), new Vector3(-2f, -3f), new Vector3(-2f, -6f)),
            Shape("Zigzag", new Vector3(-3f, -6f), new Vector3(-1f, -3f), new Vector3(1f, -6f), new Vector3(3f, -3f)),
        };
        var root = prefab.gameObject;
        var trigger = root.AddComponent<BoxCollider>();
        trigger.size = new Vector3(0.5f, 6f, 4f);
        trigger.isTrigger = true;
        var board = root.AddComponent<DrawingBoard>();
        board.OnPlayerReachedDrawingBoard = OnReachedBoard;
        board.CameraTargetPoint = Child(root, "Camera target", new Vector3(0f, 4f, 0f)).transform;
        board.CameraPosition = Child(root, "Camera position", new Vector3(-1.5f, 4f, -8f)).transform;
        var door = Child(root, "Door", new Vector3(1.5f, 0f, 0f)).AddComponent<BoxCollider>();
        door.size = new Vector3(0.5f, 6f, 4f);
        board.DoorPivot = door;
        board.DoorAnim = root.AddComponent<Animator>();
        board.PlayerPos = Child(root, "Player position").transform;
        board.LineRenderer = Line(root);
        Listen<AAGameEventListenerSplineBool>(root, OnComparisonDone, Call<UnityEventSplineBool, Spline, bool>(board.OnDrawingDone));
        Listen<AAGameEventListener>(root, OnDrawingStart, Call(board.OnDrawStarted));
    }

    /// <summary>
    /// The analyser and comparer of the drawings, and the coins laid on the drawing area; the
    /// drawing tool draws its strokes into the area's line.
    /// </summary>
    public static void Build()
    {
        var root = new GameObject("Drawing area");
        Analyser = root.AddComponent<PlayerSplineAnalyser>();
        Analyser.SplinesToAnalysis = Analyser.SplinesToAnalysisV2 = Shapes;
        Analyser.Comparer = root.AddComponent<SplineComparer>();
        Analyser.Comparer.OnComparisonDone = OnComparisonDone;
        Analyser.RendererFromSpline = Line(root);
        var analyser = Analyser;
        Listen<AAGameEventListenerSplineBool>(root, OnReachedBoard, Call<UnityEventSplineBool, Spline, bool>(analyser.OnReachedDrawingBoard));
        Listen<AAGameEventListenerSplineBool>(root, OnDrawing, Call<UnityEventSplineBool, Spline, bool>(analyser.CompareDrawings));
        Listen<AAGameEventListener>(root, OnClickedStart, Call(analyser.OnStartClicked));
        Listen<AAGameEventListenerBool>(root, OnGameHasStarted, Call<UnityEventBool, bool>(_ => analyser.OnRaceStarted()));

        Coins = root.AddComponent<DrawingCoinsHandler>();
        Coins.Drawing = Child(root, "Stroke").AddComponent<LineRenderer>();
        Coins.Coins = new List<DrawingCoin>();
        for (int i = 0; i < 4; i++)
        {
            var coin = Child(root, "Coin " + i).AddComponent<DrawingCoin>();
            coin.FX = Child(coin.gameObject, "FX");
            coin.Visual = Child(coin.gameObject, "Visual");
            Coins.Coins.Add(coin);
        }
        Listen<AAGameEventListener>(root, OnClickedStart, Call(Coins.OnStartClicked));
        Listen<AAGameEventListener>(root, OnDrawingStart, Call(Coins.OnDrawingStart));
        Listen<AAGameEventListener>(root, OnDrawingEnded, Call(Coins.OnDrawingEnded));
        Listen<AAGameEventListenerBool>(root, OnFinishLineReached, Call<UnityEventBool, bool>(Coins.OnPlayerReachedFinishLine));
    }

    static Spline Shape(string name, params Vector3[] nodes)
    {
        Spline shape = null;
        Assets.Prefab(name, go =>
        {
            shape = go.AddComponent<Spline>();
            shape.nodes = new List<Vector3>(nodes);
        });
        return shape;
    }

    static LineRendererFromSpline Line(GameObject parent)
    {
        var line = Child(parent, "Shape").AddComponent<LineRendererFromSpline>();
        line.LineRenderer = Child(line.gameObject, "Line").AddComponent<LineRenderer>();
        return line;
    }
}
