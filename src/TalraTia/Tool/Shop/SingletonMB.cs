using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// The shop's name for <see cref="SingletonMonoBehaviour{T}"/>: Instance is the scene's T (null when the scene
    /// has none).
    /// </summary>
    public class SingletonMB<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
    {
    }
}
