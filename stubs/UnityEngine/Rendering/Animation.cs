// Stand-in for the Unity engine (UnityEngine): Animator, Motion, AnimationClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object { }

    public class AnimationClip : Motion
    {
        List<AnimationCurve> m_Curves = new List<AnimationCurve>();

        // The last key time over the clip's curves, as Unity.
        public float length
        {
            get
            {
                float len = 0f;
                foreach (AnimationCurve c in m_Curves) if (c.length > 0) len = Math.Max(len, c[c.length - 1].time);
                return len;
            }
        }
        // Nothing is animated in the stand-in.
        public void SampleAnimation(GameObject go, float time) { }
    }

    // Keeps the states played and the triggers set, to be read back.
    public class Animator : Behaviour
    {
        List<string> m_Triggers = new List<string>(), m_Played = new List<string>();

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_Played.Add(stateName); }
        public void SetTrigger(string name) { m_Triggers.Add(name); }

        // Stand-in read-backs (Unity has no plain getter for these).
        public string StandInCurrentState => m_Played.Count > 0 ? m_Played[m_Played.Count - 1] : null;
        public IReadOnlyList<string> StandInTriggersSet => m_Triggers;
    }
}
