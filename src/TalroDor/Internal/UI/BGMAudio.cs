using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// The background music source of the scene; Stop silences it.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class BGMAudio : MonoBehaviour
    {
        private static BGMAudio instance;

        private void Awake()
        {
            instance = this;
        }

        public static void Stop()
        {
            if (instance) instance.GetComponent<AudioSource>().Stop();
        }
    }
}
