/*
 * Persistent bridge that tells the pool manager to despawn everything when the main scene is about
 * to be reloaded.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAPoolManagerEventHandler : MonoBehaviour
    {
        private IAAPoolManager poolManager;
        
        private void Awake()
        {
            // The manager is looked up once here; DontDestroyOnLoad keeps this handler alive
            // across scene loads so the reload call still reaches it.
            poolManager = FindObjectOfType<IAAPoolManager>();
            DontDestroyOnLoad(gameObject);
        }

        private void DespawnAll()
        {
            poolManager.DespawnAll();
        }

        public void MainSceneWillBeReloaded()
        {
            DespawnAll();
        }
    }

}
