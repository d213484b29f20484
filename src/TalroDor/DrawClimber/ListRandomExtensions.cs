using System.Collections.Generic;

namespace TalraTia.Tech
{
    // Placeholder name: the class holding the GetRandomValue() extension (its real name is not visible in src).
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
