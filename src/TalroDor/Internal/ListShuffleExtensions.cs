using System.Collections.Generic;

namespace TalroDor.ColonyShooterRL
{
    // Holds the Shuffle() extension for lists.
    public static class ListShuffleExtensions
    {
        /// <summary>
        /// Shuffles the list in place (Fisher-Yates with UnityEngine.Random).
        /// </summary>
        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
        }
    }
}
