using UnityEngine.SceneManagement;

namespace TalroDor.Internal
{
    /// <summary>
    /// Scene loading for the game's buttons.
    /// </summary>
    public static class AASceneManager
    {
        public static void LoadScene(int sceneIndex)
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
