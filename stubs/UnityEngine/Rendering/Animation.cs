// Stand-in for the Unity engine (UnityEngine): Animator, RuntimeAnimatorController, Motion, AnimationClip.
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
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { if (curve != null) m_Curves.Add(curve); }
        public void ClearCurves() { m_Curves.Clear(); }
        // Nothing is animated in the stand-in.
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    // Keeps the parameters, the states played and the triggers set, to be read back.
    public class Animator : Behaviour
    {
        NameMap<bool> m_Bools = new NameMap<bool>();
        NameMap<float> m_Floats = new NameMap<float>();
        NameMap<int> m_Ints = new NameMap<int>();
        List<string> m_Triggers = new List<string>(), m_Played = new List<string>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_Played.Add(stateName); }
        // Triggers read as set bools until reset (no transitions consume them here).
        public void SetTrigger(string name) { m_Bools.Set(name, true); m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Bools.Set(name, false); }
        public void SetBool(string name, bool value) { m_Bools.Set(name, value); }
        public bool GetBool(string name) { return m_Bools.Get(name); }
        public void SetFloat(string name, float value) { m_Floats.Set(name, value); }
        public float GetFloat(string name) { return m_Floats.Get(name); }
        public void SetInteger(string name, int value) { m_Ints.Set(name, value); }
        public int GetInteger(string name) { return m_Ints.Get(name); }

        // Stand-in read-backs (Unity has no plain getter for these).
        public string StandInCurrentState => m_Played.Count > 0 ? m_Played[m_Played.Count - 1] : null;
        public IReadOnlyList<string> StandInStatesPlayed => m_Played;
        public IReadOnlyList<string> StandInTriggersSet => m_Triggers;
    }
}
