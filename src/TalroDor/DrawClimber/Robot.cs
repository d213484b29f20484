using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Start-bonus legs on the player's skin: once the player's hands exist, each frame turns the
    /// skin's "LeftLeg" and "RightLeg" children in opposite phase and keeps the racer moving
    /// forward, faster while it climbs. A leg whose foot is destroyed stops; with both gone the
    /// robot no longer pushes.
    /// </summary>
    public class Robot : MonoBehaviour
    {
        private GlobalFloat _legRotationSpeed;
        private GlobalFloat _minForwardDirection;
        private GlobalFloat _steepGroundSpeed;
        private PlayerBase _racer;
        private Transform _leftLeg;
        private Transform _rightLeg;
        private float _angle;

        public void Setup(GlobalFloat legRotationSpeed, GlobalFloat minForwardDirection, GlobalFloat steepGroundSpeed)
        {
            _legRotationSpeed = legRotationSpeed;
            _minForwardDirection = minForwardDirection;
            _steepGroundSpeed = steepGroundSpeed;
            _leftLeg = transform.Find("LeftLeg");
            _rightLeg = transform.Find("RightLeg");
        }

        /// <summary>
        /// Legs turn at legRotationSpeed degrees per second; the racer's forward speed is kept at
        /// least minForwardDirection, or steepGroundSpeed while it goes up.
        /// </summary>
        public void DoUpdate()
        {
            if (_racer == null || (_leftLeg == null && _rightLeg == null))
            {
                return;
            }
            _angle += _legRotationSpeed.value * Time.deltaTime;
            if (_leftLeg != null)
            {
                _leftLeg.localEulerAngles = new Vector3(0f, 0f, -_angle);
            }
            if (_rightLeg != null)
            {
                _rightLeg.localEulerAngles = new Vector3(0f, 0f, 180f - _angle);
            }
            Vector3 v = _racer.rigidBody.velocity;
            v.x = Mathf.Max(v.x, v.y > 0f ? _steepGroundSpeed.value : _minForwardDirection.value);
            _racer.rigidBody.velocity = v;
        }

        public void OnHandsCreated(PlayerBase playerBase)
        {
            if (playerBase.GetIsPlayer())
            {
                _racer = playerBase;
            }
        }

        public void OnLeftFootDestroyed(bool isPlayer)
        {
            if (isPlayer)
            {
                _leftLeg = null;
            }
        }

        public void OnRightFootDestroyed(bool isPlayer)
        {
            if (isPlayer)
            {
                _rightLeg = null;
            }
        }
    }
}
