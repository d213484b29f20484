// Stand-in for the Unity engine (UnityEngine): ParticleSystem (play state and time; no particles), ParticleSystemRenderer.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing, m_Paused;
        float m_Time, m_Clock;
        float m_Duration = 5f, m_GravityModifier, m_SimulationSpeed = 1f;
        bool m_Loop = true;
        Color m_StartColor = Color.white;

        // A handle: writes go to the system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            public Color startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
        }

        public MainModule main => new MainModule(this);
        public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }

        // Runs on scaled time while playing.
        float Elapsed => m_Playing && !m_Paused ? m_Time + (Time.time - m_Clock) * m_SimulationSpeed : m_Time;
        public float time
        {
            get { return m_Loop && m_Duration > 0f ? Elapsed % m_Duration : Math.Min(Elapsed, m_Duration); }
            set { m_Time = value; m_Clock = Time.time; }
        }

        // Fast-forwards by t seconds (from zero when restart) and leaves the system paused, as Unity.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            ForEach(withChildren, ps =>
            {
                ps.m_Time = (restart ? 0f : ps.Elapsed) + t;
                ps.m_Playing = ps.m_Paused = true;
                ps.m_Clock = Time.time;
            });
        }

        void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) action(this);
            else foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial { get; set; }
    }
}
