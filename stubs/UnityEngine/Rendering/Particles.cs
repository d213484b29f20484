// Stand-in for the Unity engine (UnityEngine): ParticleSystem (play state and time; no particles), ParticleSystemRenderer.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing, m_Paused;
        float m_Time, m_Clock;
        float m_Duration = 5f, m_GravityModifier, m_StartLifetime = 5f, m_SimulationSpeed = 1f;
        bool m_Loop = true;
        Color m_StartColor = Color.white;

        // A handle: writes go to the system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public Color startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public float startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public float gravityModifier { get { return m_System.m_GravityModifier; } set { m_System.m_GravityModifier = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
        }

        public MainModule main => new MainModule(this);
        public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }

        // Runs on scaled time while playing; a non-looping system stops after its duration plus the particles' lifetime.
        float Elapsed => m_Playing && !m_Paused ? m_Time + (Time.time - m_Clock) * m_SimulationSpeed : m_Time;
        public float time
        {
            get { return m_Loop && m_Duration > 0f ? Elapsed % m_Duration : Math.Min(Elapsed, m_Duration); }
            set { m_Time = value; m_Clock = Time.time; }
        }
        public bool isPlaying => m_Playing && !m_Paused && (m_Loop || Elapsed < m_Duration + m_StartLifetime);
        public bool isPaused => m_Paused;
        public bool isStopped => !isPlaying && !m_Paused;
        public int particleCount => 0;

        public void Play(bool withChildren = true)
        {
            ForEach(withChildren, ps =>
            {
                if (!ps.m_Paused && !ps.isPlaying) ps.m_Time = 0f;
                ps.m_Clock = Time.time; ps.m_Playing = true; ps.m_Paused = false;
            });
        }
        public void Stop(bool withChildren = true) { ForEach(withChildren, ps => { ps.m_Playing = ps.m_Paused = false; ps.m_Time = 0f; }); }
        public void Pause(bool withChildren = true) { ForEach(withChildren, ps => { if (ps.m_Playing) { ps.m_Time = ps.Elapsed; ps.m_Paused = true; } }); }
        public void Clear(bool withChildren = true) { }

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
