// Stand-in for the Unity engine (UnityEngine): Rigidbody, RigidbodyConstraints, ForceMode.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        Vector3 m_Velocity, m_AngularVelocity, m_Accel, m_DeltaV, m_MovePos, m_KinematicVelocity;
        Quaternion m_MoveRot;
        float m_Mass = 1f, m_LowEnergyTime;
        bool m_HasMovePos, m_HasMoveRot, m_ForcedSleep;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; Wake(); } }
        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(value, 1e-7f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public float sleepThreshold { get; set; } = 0.005f;

        public Vector3 position
        {
            get { return transform.position; }
            // The transform moves at once here, unlike Unity, where setting Rigidbody.position
            // moves the Transform only after the next physics simulation step.
            set { transform.position = value; m_HasMovePos = false; Wake(); }
        }

        // Kinematic bodies move in the next simulation step; dynamic ones are placed at once.
        public void MovePosition(Vector3 position)
        {
            Wake();
            if (isKinematic) { m_MovePos = position; m_HasMovePos = true; }
            else transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            Wake();
            if (isKinematic) { m_MoveRot = rot; m_HasMoveRot = true; }
            else transform.rotation = rot;
        }

        // Applied in the next simulation step, as Unity.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Wake();
            if (mode == ForceMode.Force) m_Accel += force / m_Mass;
            else if (mode == ForceMode.Acceleration) m_Accel += force;
            else m_DeltaV += mode == ForceMode.Impulse ? force / m_Mass : force;
        }

        // Asleep once its energy stayed under sleepThreshold for 0.2 s of simulation.
        public bool IsSleeping() { return m_ForcedSleep || m_LowEnergyTime >= 0.2f; }
        void Wake() { m_ForcedSleep = false; m_LowEnergyTime = 0f; }

        internal float InverseMass => isKinematic ? 0f : 1f / m_Mass;
        internal Vector3 ContactVelocity => isKinematic ? m_KinematicVelocity : m_Velocity;

        // Pending moves, then (dynamic, awake) forces, gravity, drag and constraints; frozen axes keep their value.
        internal void Integrate(float dt)
        {
            m_KinematicVelocity = Vector3.zero;
            if (m_HasMovePos)
            {
                if (isKinematic) m_KinematicVelocity = (m_MovePos - transform.position) / dt;
                transform.position = m_MovePos;
                m_HasMovePos = false;
            }
            if (m_HasMoveRot) { transform.rotation = m_MoveRot; m_HasMoveRot = false; }
            Vector3 v = m_Velocity + m_Accel * dt + m_DeltaV + (useGravity ? Physics.gravity * dt : Vector3.zero);
            m_Accel = m_DeltaV = Vector3.zero;
            if (isKinematic || m_ForcedSleep) return;
            m_Velocity = Mask(v * Math.Clamp(1f - drag * dt, 0f, 1f), 0);
            m_AngularVelocity = Mask(m_AngularVelocity * Math.Clamp(1f - angularDrag * dt, 0f, 1f), 3);
            if (m_Velocity != Vector3.zero) transform.position += m_Velocity * dt;
            float speed = m_AngularVelocity.magnitude;
            if (speed < 1e-6f) return;
            Vector3 axis = m_AngularVelocity / speed;
            float half = speed * dt * 0.5f, s = (float)Math.Sin(half);
            transform.rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half)) * transform.rotation;
        }

        internal void Push(Vector3 delta) { transform.position += Mask(delta, 0); }
        internal void AddVelocity(Vector3 dv) { m_Velocity = Mask(m_Velocity + dv, 0); }

        internal void UpdateSleep(float dt)
        {
            float energy = 0.5f * (ContactVelocity.sqrMagnitude + m_AngularVelocity.sqrMagnitude);
            m_LowEnergyTime = energy < sleepThreshold ? m_LowEnergyTime + dt : 0f;
        }

        // Zeroes the frozen axes: shift 0 for position, 3 for rotation.
        Vector3 Mask(Vector3 v, int shift)
        {
            int c = (int)constraints >> shift;
            if ((c & 2) != 0) v.x = 0f;
            if ((c & 4) != 0) v.y = 0f;
            if ((c & 8) != 0) v.z = 0f;
            return v;
        }
    }
}
