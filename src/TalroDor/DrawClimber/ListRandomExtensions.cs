using System.Collections.Generic;

namespace TalraTia.Tech
{
    public static class ListRandomExtensions
    {
        /// <summary>
        /// One entry picked at random with UnityEngine.Random.
        /// </summary>
        public static T GetRandomValue<T>(this List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
