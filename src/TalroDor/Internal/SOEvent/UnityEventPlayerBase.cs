/*
 * Concrete serializable UnityEvent carrying a PlayerBase, usable as an Inspector field.
 */
using UnityEngine;
using UnityEngine.Events;
using TalroDor.DrawClimber;


namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventPlayerBase : UnityEvent<PlayerBase> { }
}
