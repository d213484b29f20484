// Stand-in for PathologicalGames UnityConstraints: transform and look-at constraints (smooth variants) run in LateUpdate.
using UnityEngine;

namespace PathologicalGames
{
    public abstract class ConstraintFrameworkBaseClass : MonoBehaviour
    {
        protected virtual void LateUpdate()
        {
            OnConstraintUpdate();
        }

        protected abstract void OnConstraintUpdate();
    }

    public abstract class ConstraintBaseClass : ConstraintFrameworkBaseClass
    {
        // With no target the constraint does nothing.
        public Transform target;

        protected override void OnConstraintUpdate()
        {
        }
    }

    public class TransformConstraint : ConstraintBaseClass
    {
        public bool constrainPosition = true;
        public bool outputPosX = true;
        public bool outputPosY = true;
        public bool outputPosZ = true;
        public bool constrainRotation;
        public bool constrainScale;

        protected override void OnConstraintUpdate()
        {
            if (target == null)
            {
                return;
            }
            if (constrainScale)
            {
                transform.localScale = ScaleTowards(target.lossyScale);
            }
            if (constrainRotation)
            {
                transform.rotation = RotationTowards(target.rotation);
            }
            if (constrainPosition)
            {
                Vector3 pos = PositionTowards(target.position);
                Vector3 cur = transform.position;
                transform.position = new Vector3(outputPosX ? pos.x : cur.x, outputPosY ? pos.y : cur.y, outputPosZ ? pos.z : cur.z);
            }
        }

        protected virtual Vector3 PositionTowards(Vector3 dest) { return dest; }
        protected virtual Quaternion RotationTowards(Quaternion dest) { return dest; }
        protected virtual Vector3 ScaleTowards(Vector3 dest) { return dest; }
    }

    public class SmoothTransformConstraint : TransformConstraint
    {
        // positionSpeed and scaleSpeed are the fraction of the way covered each frame (the plug-in's
        // Linear mode); rotation turns by rotationSpeed * Time.deltaTime.
        public float positionSpeed = 0.1f;
        public float rotationSpeed = 1f;
        public float scaleSpeed = 0.1f;

        protected override Vector3 PositionTowards(Vector3 dest)
        {
            return Vector3.Lerp(transform.position, dest, Mathf.Clamp01(positionSpeed));
        }

        protected override Quaternion RotationTowards(Quaternion dest)
        {
            return Quaternion.Slerp(transform.rotation, dest, Mathf.Clamp01(rotationSpeed * Time.deltaTime));
        }

        protected override Vector3 ScaleTowards(Vector3 dest)
        {
            return Vector3.Lerp(transform.localScale, dest, Mathf.Clamp01(scaleSpeed));
        }
    }

    public abstract class LookAtBaseClass : ConstraintBaseClass
    {
        // The local axis that points at the target, and the one kept up.
        public Vector3 pointAxis = Vector3.forward;
        public Vector3 upAxis = Vector3.up;

        // Turns a look rotation (forward = look direction) into one that aims pointAxis instead.
        protected Quaternion GetUserLookRotation(Quaternion lookRot)
        {
            Quaternion userRot = Quaternion.LookRotation(pointAxis, upAxis);
            return lookRot * Quaternion.Inverse(userRot);
        }
    }

    public class LookAtConstraint : LookAtBaseClass
    {
        // Optional: the up direction points toward this transform instead of world up.
        public Transform upTarget;

        protected bool TryGetLookRotation(out Quaternion rotation)
        {
            rotation = transform.rotation;
            if (target == null)
            {
                return false;
            }
            Vector3 look = target.position - transform.position;
            if (look.sqrMagnitude < 1e-10f)
            {
                return false;
            }
            Vector3 up = upTarget != null ? upTarget.position - transform.position : Vector3.up;
            rotation = GetUserLookRotation(Quaternion.LookRotation(look, up));
            return true;
        }

        protected override void OnConstraintUpdate()
        {
            Quaternion rot;
            if (TryGetLookRotation(out rot))
            {
                transform.rotation = rot;
            }
        }
    }

    public class SmoothLookAtConstraint : LookAtConstraint
    {
        // Turns toward the target by speed * Time.deltaTime each frame (clamped to 1 = at once).
        public float speed = 1f;

        protected override void OnConstraintUpdate()
        {
            Quaternion rot;
            if (TryGetLookRotation(out rot))
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, Mathf.Clamp01(speed * Time.deltaTime));
            }
        }
    }
}
