/*
 * Event asset that passes a GameObject to its registered listeners, walking them from the last one
 * registered to the first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event GameObject", menuName = "AA/Create Event SO/Game Event GameObject")]
    public class AAGameEventGameObject : IAAGameEvent<AAGameEventListenerGameObject>
    {
        public void Raise(GameObject go)
        {
            for (int i = count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised(go);
        }

    }
}
