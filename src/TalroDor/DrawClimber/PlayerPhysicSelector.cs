/*
 * Adds a Robot to the runner's skin collider when StartRVTaken is set. Before the race, OnRVTaken
 * spins a looping preview, and OnSkinUpdated keeps the current skin's collider. OnGameStarted
 * stops the preview and, for the human player with the flag set, forces the RVTakenShoes prefab
 * and adds the Robot. The update, hands and foot callbacks then forward to that Robot, and they do
 * nothing when no Robot was added.
 */
using TalroDor.Internal;
using UnityEngine;
using DG.Tweening; // including DOTWeen :p

namespace TalroDor.DrawClimber
{
    public class PlayerPhysicSelector : MonoBehaviour
    {
        [SerializeField]
        private GlobalBool StartRVTaken;

        [SerializeField]
        private GameObject RVTakenShoes;

        [SerializeField]
        private GameObject AnimationOnRVTaken;

        [SerializeField]
        private GlobalFloat m_LegRotationSpeed;

        [SerializeField]
        private GlobalFloat m_MinForwardDirection;

        [SerializeField]
        private GlobalFloat m_SteepGroundSpeed;

        private GameObject _currentPhysic;

        private Player _player;

        /// <summary>
        /// OnSkinUpdated must set this before OnGameStarted runs, or no Robot is added.
        /// </summary>
        private Collider _skinPhysic;

        private Robot _robot;

        private Tween _StartRVTween;


        public void Awake()
        {
            AnimationOnRVTaken.SetActive(false);
            _player = GetComponentInParent<Player>();
        }


        public void OnSkinUpdated(GameObject skin, bool isPlayer)
        {
            // Ignores skin updates for the other side, so the opponent's skin never replaces this
            // runner's collider.
            if (isPlayer == _player.GetIsPlayer())
            {
                _skinPhysic = skin.GetComponentInChildren<Collider>();
            }
        }

        public void OnRVTaken()
        {
            AnimationOnRVTaken.SetActive(true);
            // Turns -360 degrees on y each second and loops without end until OnGameStarted kills
            // it.
            _StartRVTween = AnimationOnRVTaken.transform.DOLocalRotate(new Vector3(0, -360, 0), 1f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear)
                .SetLoops(-1);
        }

        public void OnGameStarted()
        {
            AnimationOnRVTaken.SetActive(false);
            // Kills the loop only if it is still active, then clears the reference so a stale
            // tween is never reused.
            if (_StartRVTween != null && _StartRVTween.IsActive())
            {
                _StartRVTween.Kill();
            }
            _StartRVTween = null;
            if (_player.GetIsPlayer() && StartRVTaken.value)
            {
                _player.ForceShoesPrefab(RVTakenShoes);
                if (_skinPhysic != null)
                {
                    // The Robot is added to the skin collider's object and receives the three
                    // tuning values.
                    _robot = _skinPhysic.gameObject.AddComponent<Robot>();
                    _robot.Setup(m_LegRotationSpeed, m_MinForwardDirection, m_SteepGroundSpeed);
                }
            }
        }

        public void DoUpdate()
        {
            if (_robot != null)
            {
                _robot.DoUpdate();
            }
        }

        public void OnHandsCreated(PlayerBase playerBase)
        {
            if (_robot != null)
            {
                _robot.OnHandsCreated(playerBase);
            }
        }

        public void OnLeftFootDestroyed(bool isPlayer)
        {
            if (_robot != null)
            {
                _robot.OnLeftFootDestroyed(isPlayer);
            }
        }

        public void OnRightFootDestroyed(bool isPlayer)
        {
            if (_robot != null)
            {
                _robot.OnRightFootDestroyed(isPlayer);
            }
        }
    }

}
