/*
 * ScriptableObject event that hands one value of type T to each subscriber of Action.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace TalroDor.Internal
{
    public class AAGameEventT<T> : ScriptableObject
    {
        public event Action<T> Action;
        
        public void Raise(T value) {
            // Raise needs at least one subscriber: with none, Action is null and this call throws
            // NullReferenceException.
            Action.Invoke(value);
        }
    }
}
