/*
 * Holds the pool of reference shapes and checks the player's drawings against the current one.
 * GetRandomSpline picks from one of two lists by the DRAWING_OBSTACLE flag, and Instance finds the
 * scene's analyser lazily. A board reaching the player sets the current reference; CompareDrawings
 * passes it and the drawn spline to Comparer and clears it. After OnStartClicked, Loop feeds a
 * fresh random shape after each comparison, until OnRaceStarted turns it off and clears the
 * reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal.Spline;
using TalraTia.Tech;
using MyBox;
using TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{

    public class PlayerSplineAnalyser : MonoBehaviour
    {
        static PlayerSplineAnalyser _instance;

        public List<Spline> SplinesToAnalysis;
        public List<Spline> SplinesToAnalysisV2;
        public SplineComparer Comparer;
        public LineRendererFromSpline RendererFromSpline;
        public bool Loop;

        Spline _current;
        bool _lastIsFailed;

        [Button("Get Random Spline")]
        public Spline GetRandomSpline() {
            if(ABTestHandler.instance != null && ABTestHandler.instance.DRAWING_OBSTACLE) {
                return SplinesToAnalysis.GetRandomValue();
            } else {
                return SplinesToAnalysisV2.GetRandomValue();
            }
        }

        public static PlayerSplineAnalyser Instance {
            get {
                if (!_instance) {
                    _instance = FindObjectOfType<PlayerSplineAnalyser>();
                }
                return _instance;
            }
        }

        void Awake() {
            _instance = this;
            _lastIsFailed = false;
            RendererFromSpline.Hide();
        }

        void OnDestroy() {
            if (_instance == this) {
                _instance = null;
            }
        }

        void ChangeDrawing(Spline s) {
            _current = s;
            // The shape is shown as a hint only while _lastIsFailed is set, which happens only
            // inside CompareDrawings.
            if (_lastIsFailed) {
                RendererFromSpline.Spline = _current;
                RendererFromSpline.Draw();
            }
        }

        public void OnReachedDrawingBoard(Spline s, bool isPlayer) {
            if(isPlayer) {
                ChangeDrawing(s);
            }
        }

        public void CompareDrawings(Spline s, bool isPlayer) {
            if(!isPlayer || _current == null) {
                return;
            }

            Comparer.ReferenceSpline = _current;
            Comparer.ComparedSpline = s;

            // _current is cleared and _lastIsFailed set before Compare; if ChangeDrawing runs
            // during Compare, the new reference is drawn, and if nothing set one, the flag returns
            // to false.
            RendererFromSpline.Hide();
            _current = null;
            _lastIsFailed = true;
            Comparer.Compare();
            if (_current == null) {
                _lastIsFailed = false;
            }
            if (Loop) {
                ChangeDrawing(Instantiate(GetRandomSpline()));
            }
        }

        public void OnStartClicked() {
            Loop = true;
            ChangeDrawing(Instantiate(GetRandomSpline()));
        }

        public void OnRaceStarted() {
            Loop = false;
            _current = null;
            RendererFromSpline.Hide();
        }
    }
}
