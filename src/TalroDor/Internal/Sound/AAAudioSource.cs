using UnityEngine;

namespace TalroDor.Internal.Sound
{
    /// <summary>
    /// Pooled sound: plays its AudioSource when taken from the pool and goes back once it stops.
    /// </summary>
    public class AAAudioSource : PooledPrefabMonobehavior
    {
        private AudioSource audioSource;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public override void OnSpawned()
        {
            audioSource.Play();
        }

        private void Update()
        {
            if (!audioSource.isPlaying)
                ReturnToPool();
        }
    }
}
