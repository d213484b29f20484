// SKELETON
using UnityEngine;

namespace TalraTia.Tech
{
    public class SingletonMB<T> : MonoBehaviour
    {
        public static T Instance => throw new System.NotImplementedException();
    }
}
