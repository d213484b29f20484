/*
 * Spawns coins on the drawing surface and collects those the player's stroke passes over. Coins
 * appear after OnStartClicked only when START_MINIGAME is on and the level is above 1. After each
 * stroke they are refilled only once all have been taken, until OnCountdownEnded stops refills.
 * Update tests coins against the newest segment of the Drawing line during a stroke;
 * OnPlayerReachedFinishLine hides and forgets any that are left.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.DrawClimber
{
    public class DrawingCoinsHandler : MonoBehaviour
    {
        /// <summary>
        /// Local placement box for new coins: x in [-2.5, 2.5], y in [-1.5, 1.5].
        /// </summary>
        float minX = -2.5f;
        float maxX = 2.5f;
        float minY = -1.5f;
        float maxY = 1.5f;

        public List<DrawingCoin> Coins;
        public LineRenderer Drawing;

        List<DrawingCoin> _currentCoins = new List<DrawingCoin>();
        bool _isActive;
        bool _isDrawing;

        void Awake() {
            foreach (var coin in Coins) {
                coin.gameObject.SetActive(false);
            }
        }

        public void OnStartClicked() {
            if (ABTestHandler.instance.START_MINIGAME && GameManager.instance.currentLevel > 1) {
                _isActive = true;
                AddNewCoinsIfNeeded();
            }
        }

        void AddNewCoinsIfNeeded() {
            if (_currentCoins.Count == 0) {
                // The integer Range excludes its upper bound, so this gives 2 to Coins.Count
                // coins, taken from the start of the list.
                var coinsToAdd = UnityEngine.Random.Range(2, Coins.Count + 1);
                int tries = 5;
                for(int i = 0; i < coinsToAdd; i++) {
                    var coin = Coins[i];
                    var x = UnityEngine.Random.Range(minX, maxX);
                    var y = UnityEngine.Random.Range(minY, maxY);
                    var pos = new Vector3(x, y, 0f);
                    bool positionOK = true;
                    // A spot closer than 0.5 to a placed coin (squared distance 0.25) is redrawn;
                    // after five rejections in a row the check is skipped and the next spot is
                    // accepted, so the loop always ends.
                    if(tries > 0) {
                        foreach (var c in _currentCoins) {
                            if((c.transform.localPosition - pos).sqrMagnitude < 0.25f) {
                                positionOK = false;
                                break;
                            }
                        }
                    }
                    if (positionOK) {
                        coin.transform.localPosition = pos;
                        coin.Appear();
                        _currentCoins.Add(coin);
                        tries = 5;
                    } else {
                        i--;
                        tries--;
                    }
                }
            }
        }

        public void OnDrawingStart() {
            _isDrawing = true;
        }

        public void OnDrawingEnded() {
            _isDrawing = false;

            if (_isActive) {
                AddNewCoinsIfNeeded();
            }
        }

        public void OnCountdownEnded() {
            _isActive = false;
        }

        public void OnPlayerReachedFinishLine(bool isPlayer) {
            foreach(var coin in _currentCoins) {
                coin.gameObject.SetActive(false);
            }
            _currentCoins.Clear();
        }

        // ------------------------

        void Update() {
            if (_currentCoins.Count > 0 && _isDrawing) {
                for(int i = 0; i < _currentCoins.Count; i++) {
                    var coin = _currentCoins[i];

                    // Only the last two line points, the newest segment, are tested; a coin is
                    // taken when the distance from NearestPointOnSegment is at most 0.5.
                    if(Drawing.positionCount >= 2) {
                        Vector2 point = coin.transform.position;
                        Vector3 v = Drawing.GetPosition(Drawing.positionCount - 1);
                        Vector3 w = Drawing.GetPosition(Drawing.positionCount - 2);
                        Vector2 nearest = Vector2.zero;
                        bool isOnSegment, isOnLine;
                        var dist = Geometry.NearestPointOnSegment(v, w, point, out isOnSegment, out isOnLine, ref nearest);

                        if(dist <= 0.5f) {
                            coin.Collect();
                            // i-- keeps the index on the coin that slid into the removed slot.
                            _currentCoins.RemoveAt(i--);
                        }
                    }
                }
            }
        }
    }
}
