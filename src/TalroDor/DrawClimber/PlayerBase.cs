using System.Collections.Generic;
using DG.Tweening;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A racer: a rigidbody pushed forward along x while it has an arm (the drawn shape, turning
    /// like a wheel), kept under its velocity limits, and brought back to the last checkpoint it
    /// passed when it falls. It announces its skin when it starts and its hands (the arm) when
    /// they are built.
    /// </summary>
    public class PlayerBase : MonoBehaviour
    {
        public Rigidbody rigidBody;
        public bool finishedFirst;
        public bool hasEnteredFinishingLine;

        [SerializeField] private float speed = 8f;
        [SerializeField] private float acceleration = 10f;
        [SerializeField] private Vector3 velocityLimits = new Vector3(15f, 10f, 0f);
        [SerializeField] private Transform armParent;
        [SerializeField] private GameObject armPartPrefab;
        [SerializeField] private float armSize = 1.5f;
        [SerializeField] private GameObject skin;
        [SerializeField] private AAGameEventGameObjectBool onSkinUpdated;
        [SerializeField] private AAGameEventPlayerBase onHandsCreated;

        private readonly List<GameObject> armParts = new List<GameObject>();
        private Vector3 limitsOffset;
        private Vector3 respawnPosition;
        private bool isStopped;
        private float boostSpeed;
        private float boostEndTime;
        private Tween velocityTween;

        public bool GetIsPlayer()
        {
            return this is Player;
        }

        protected virtual void Start()
        {
            respawnPosition = transform.position;
            onSkinUpdated.Raise(skin, GetIsPlayer());
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<CheckPoint>())
            {
                respawnPosition = other.transform.position;
            }
        }

        /// <summary>
        /// Builds the arm from a shape, centred on the arm parent and scaled so its farthest point
        /// lies armSize away; the previous arm is removed.
        /// </summary>
        public void CreateArm(List<Vector3> shape)
        {
            DestroyArm();
            Vector3 center = Vector3.zero;
            foreach (Vector3 point in shape)
            {
                center += point / shape.Count;
            }
            float extent = 0.01f;
            foreach (Vector3 point in shape)
            {
                extent = Mathf.Max(extent, (point - center).magnitude);
            }
            foreach (Vector3 point in shape)
            {
                GameObject part = Instantiate(armPartPrefab, armParent);
                part.transform.localPosition = (point - center) * (armSize / extent);
                armParts.Add(part);
            }
            onHandsCreated.Raise(this);
        }

        /// <summary>
        /// Removes the last arm part; true while parts remain.
        /// </summary>
        public bool DestroyArmsAnimated()
        {
            if (armParts.Count == 0)
            {
                return false;
            }
            Destroy(armParts[armParts.Count - 1]);
            armParts.RemoveAt(armParts.Count - 1);
            return armParts.Count > 0;
        }

        public void DestroyArm()
        {
            foreach (GameObject part in armParts)
            {
                Destroy(part);
            }
            armParts.Clear();
        }

        /// <summary>
        /// The first vector is an instant push; the last gives the extra forward speed (x) and how
        /// long it lasts (z).
        /// </summary>
        public void Boost(List<Vector3> forceMultipliers)
        {
            Vector3 last = forceMultipliers[forceMultipliers.Count - 1];
            rigidBody.AddForce(forceMultipliers[0], ForceMode.VelocityChange);
            boostSpeed = last.x;
            boostEndTime = Time.time + last.z;
        }

        /// <summary>
        /// Limits added to the racer's own ones (zero gives them back).
        /// </summary>
        public void ChangeVelocityLimits(Vector3 limits)
        {
            limitsOffset = limits;
        }

        /// <summary>
        /// One frame of racing: with an arm and not stopped, turns the arm and speeds the body up
        /// toward its speed (plus a running boost), within the velocity limits. While the speed
        /// event runs, the player's speed and forward limit are doubled.
        /// </summary>
        public void DoUpdate()
        {
            if (isStopped || armParts.Count == 0)
            {
                return;
            }
            float boost = Time.time < boostEndTime ? boostSpeed : 0f;
            float factor = GetIsPlayer() && TemporaryEventsManager.Instance.IsEventActif(TemporaryEventType.SPEED_BONUS) ? 2f : 1f;
            Vector3 max = velocityLimits + limitsOffset;
            armParent.Rotate(0f, 0f, -360f * Time.deltaTime);
            Vector3 v = rigidBody.velocity;
            v.x = Mathf.Min(Mathf.MoveTowards(v.x, factor * speed + boost, acceleration * Time.deltaTime), factor * max.x + boost);
            v.y = Mathf.Min(v.y, max.y);
            rigidBody.velocity = v;
        }

        public void ForceStopPlayer()
        {
            isStopped = true;
            velocityTween?.Kill();
            rigidBody.velocity = Vector3.zero;
        }

        public void RespawnPlayer()
        {
            isStopped = false;
            velocityTween?.Kill();
            rigidBody.velocity = Vector3.zero;
            transform.position = respawnPosition;
        }

        public void TweenVelocity(Vector3 velocity, float duration)
        {
            velocityTween?.Kill();
            velocityTween = DOTween.To(() => rigidBody.velocity, v => rigidBody.velocity = v, velocity, duration);
        }
    }
}
