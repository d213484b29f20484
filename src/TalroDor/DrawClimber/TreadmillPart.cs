/*
 * One segment of a treadmill. It is a Catmull-Rom curve piece running from startPos to endPos and
 * shaped by two outer control points, and it also pushes whoever touches it. Init, or CopyPart
 * from another segment, stores the points, scale, rotation and push settings. GetCurvePosition and
 * GetTangent then evaluate the curve for t from 0 (at startPos) to 1 (at endPos). OnCollisionEnter
 * does nothing until Init has run. After that it tweens the player's or opponent's velocity along
 * the segment's right axis.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class TreadmillPart : MonoBehaviour
    {
        [HideInInspector]
        public Vector3 startPos;
        [HideInInspector]
        public Vector3 endPos;

        [HideInInspector]
        public Vector3 catmullPosStart;
        [HideInInspector]
        public Vector3 catmullPosEnd;

        [HideInInspector]
        public Vector3 prefabScale;
        [HideInInspector]
        public Quaternion prefabRotation;

        public Rigidbody rigidbody;

        /// <summary>
        /// Set by Init from whether rigidbody was assigned; it stays false on parts that were never
        /// initialised.
        /// </summary>
        [HideInInspector]
        public bool isRigidbody;

        /// <summary>
        /// Scales the treadmill's AnimationSpeed when pushing; a ratio of 0 disables the push
        /// entirely.
        /// </summary>
        private float velocityRatio;
        private float velocityDuration = 0.5f;

        private Treadmill treadmill;

        /// <summary>
        /// 0 until the first player or opponent contact, then 1 for the player or 2 for the
        /// opponent.
        /// </summary>
        private int isPlayerOrOpponent;

        private bool init;

        private Player _player
        {
            get { return GameManager.instance.player; }
        }
        private Opponent _opponent
        {
            get { return GameManager.instance.opponent; }
        }

        #region Init

        /// <summary>
        /// A missing outer point is mirrored through the nearer end. With p1=(0,0,0) and
        /// p2=(1,0,0), the points become (-1,0,0) and (2,0,0), which makes the segment a straight
        /// line. Only Init sets init, so collisions are ignored before it runs.
        /// </summary>
        public void Init(Treadmill treadmill, float velocityRatio, float velocityDuration, Vector3? p0, Vector3 p1, Vector3 p2, Vector3? p3, Vector3 scale, Quaternion rotation)
        {
            if (rigidbody != null)
            {
                isRigidbody = true;
            }
            else
            {
                isRigidbody = false;
            }

            this.treadmill = treadmill;
            this.velocityRatio = velocityRatio;
            this.velocityDuration = velocityDuration;
            init = true;

            startPos = p1;
            endPos = p2;

            if (p0 == null)
            {
                catmullPosStart = p1 - (p2 - p1);
            }
            else
            {
                catmullPosStart = (Vector3)p0;
            }

            if (p3 == null)
            {
                catmullPosEnd = p2 + (p2 - p1);
            }
            else
            {
                catmullPosEnd = (Vector3)p3;
            }

            prefabScale = scale;
            prefabRotation = rotation;
        }

        /// <summary>
        /// Copies geometry and push settings only. The treadmill, init, isRigidbody and the
        /// touched-body marker keep this part's own values.
        /// </summary>
        public void CopyPart(TreadmillPart part)
        {
            startPos = part.startPos;
            endPos = part.endPos;

            catmullPosStart = part.catmullPosStart;
            catmullPosEnd = part.catmullPosEnd;

            prefabScale = part.prefabScale;
            prefabRotation = part.prefabRotation;

            velocityDuration = part.velocityDuration;
            velocityRatio = part.velocityRatio;
        }

        #endregion

        #region Positions

        public Vector3 GetCurvePosition(float t)
        {
            return GetPoint(t, catmullPosStart, startPos, endPos, catmullPosEnd);
        }

        public Vector3 GetTangent(float t)
        {
            return CalculateTangent(t, catmullPosStart, startPos, endPos, catmullPosEnd);
        }

        #endregion

        /// <summary>
        /// Scratch values live in fields, so each call overwrites them.
        /// </summary>
        float mu2;
        float a0, a1, a2, a3;
        /// <summary>
        /// Scalar Catmull-Rom with the same coefficients as GetPoint, applied to one component.
        /// mu=0 returns y1 and mu=1 returns y2.
        /// </summary>
        public float CatmullInterpolate(float y0, float y1, float y2, float y3, float mu)
        {
            mu2 = mu * mu;
            a0 = -0.5f * y0 + 1.5f * y1 - 1.5f * y2 + 0.5f * y3;
            a1 = y0 - 2.5f * y1 + 2f * y2 - 0.5f * y3;
            a2 = -0.5f * y0 + 0.5f * y2;
            a3 = y1;

            return a0 * mu * mu2 + a1 * mu2 + a2 * mu + a3;
        }

        private Vector3 interpolatedPoint;
        private Vector3 p0b, p3b;
        /// <summary>
        /// Uses the same mirroring rule as Init for absent outer points, then evaluates at t.
        /// </summary>
        private Vector3 CurveInterpolation(Vector3? p0, Vector3 p1, Vector3 p2, Vector3? p3, float t)
        {
            if (p0 == null)
            {
                p0b = p1 - (p2 - p1);
            }
            else
            {
                p0b = (Vector3)p0;
            }

            if (p3 == null)
            {
                p3b = p2 + (p2 - p1);
            }
            else
            {
                p3b = (Vector3)p3;
            }

            return GetPoint(t, p0b, p1, p2, p3b);
        }

        /// <summary>
        /// Passes through p1 at t=0 and p2 at t=1; p0 and p3 only bend the curve between them.
        /// </summary>
        public Vector3 GetPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return 0.5f * (2 * p1) + 0.5f * (-p0 + p2) * t + 0.5f * (2 * p0 - 5 * p1 + 4 * p2 - p3) * t * t + 0.5f * (-p0 + 3 * p1 - 3 * p2 + p3) * t * t * t;
        }

        /// <summary>
        /// The derivative of GetPoint with respect to t. At t=0 it equals half of (p2 - p0).
        /// </summary>
        public Vector3 CalculateTangent(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return 1.5f * (t * t) * (-p0 + 3 * p1 - 3 * p2 + p3) + t * (2 * p0 - 5 * p1 + 4 * p2 - p3) + 0.5f * (p2 - p0);
        }

        /// <summary>
        /// Projects up onto the plane perpendicular to the tangent. If the tangent is parallel to
        /// up, both cross products are zero.
        /// </summary>
        private Vector3 CalculateNormal(Vector3 tangent, Vector3 up)
        {
            Vector3 binormal = Vector3.Cross(up, tangent);
            return Vector3.Cross(tangent, binormal);
        }

        /// <summary>
        /// Needs at least four points. The orientation looks along the tangent, with the normal
        /// built from world up.
        /// </summary>
        public Vector3 GetPoint(float t, Vector3[] points, out Vector3 tangent, out Vector3 normal, out Quaternion orientation)
        {
            tangent = CalculateTangent(t, points[0], points[1], points[2], points[3]);
            normal = CalculateNormal(tangent, Vector3.up);

            orientation = Quaternion.LookRotation(tangent, normal);

            return GetPoint(t, points[0], points[1], points[2], points[3]);
        }

        private void OnCollisionEnter(Collision collision)
        {
            // A null treadmill passes this check; only a non-null treadmill with doAnimation off
            // blocks the push.
            if (!init || velocityRatio == 0f || (treadmill != null && !treadmill.doAnimation)) return;

            // The first matching contact fixes who this segment pushes; later contacts push it only
            // when they come from that same body.
            if (isPlayerOrOpponent == 0)
            {
                if (collision.gameObject.GetComponentInParent<Player>() != null)
                {
                    isPlayerOrOpponent = 1;
                }

                else if (collision.gameObject.GetComponentInParent<Opponent>() != null)
                {
                    isPlayerOrOpponent = 2;
                }

                else
                {
                    return;
                }
            }

            if (isPlayerOrOpponent == 1 && _player && collision.gameObject.GetComponentInParent<Player>() != null)
            {
                // For example, AnimationSpeed 4 and ratio 0.5 push at 2 units along
                // transform.right, tweened over velocityDuration (0.5 s unless Init set another
                // value).
                _player.TweenVelocity(treadmill.AnimationSpeed * velocityRatio * transform.right, velocityDuration);
            }

            else if (isPlayerOrOpponent == 2 && _opponent && collision.gameObject.GetComponentInParent<Opponent>() != null)
            {
                _opponent.TweenVelocity(treadmill.AnimationSpeed * velocityRatio * transform.right, velocityDuration);
            }
        }

        void OnDestroy()
        {
            treadmill = null;
            rigidbody = null;
        }
    }
}
