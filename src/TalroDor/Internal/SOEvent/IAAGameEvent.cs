/*
 * Base event asset that keeps a list of listeners of type T plus a running count, which the typed
 * subclasses walk when raising. Registering and unregistering change the list and the count
 * together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    public class IAAGameEvent<T> : ScriptableObject where T : IAAGameEventListener
    {
        [System.NonSerialized]
        private protected int count;
        [System.NonSerialized]
        private protected bool firstTime = true;
        [SerializeField]
        private protected readonly List<T> eventListeners = new List<T>();

        public void RegisterListener(T listener)
        {
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }

            count++;
            eventListeners.Add(listener);
        }

        [SerializeField]
        private TextDescription _textDescription;

        public void UnregisterListener(T listener)
        {
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }

            count--;
            eventListeners.Remove(listener);
        }
    }
}
