// Stand-in for the Unity engine (UnityEngine): the base module's reset hook (PlayerPrefs cache, Random, Social, Screen, Application, Handheld).
namespace UnityEngine.StandIn
{
    internal static partial class Hooks
    {
        static partial void ResetBase()
        {
            PlayerPrefs.DropCache();
            Random.ResetStandIn();
            Social.ResetStandIn();
            Screen.ResetStandIn();
            Application.ResetStandIn();
            Handheld.ResetStandIn();
        }
    }
}
