/*
 * Non-generic ScriptableObject base shared by the generic and PlayerPrefs-backed global value
 * assets.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [System.Serializable]public class IGlobalValueSO : ScriptableObject
    {
        
    }
}
