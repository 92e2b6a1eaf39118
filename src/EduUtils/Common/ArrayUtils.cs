/*
 * Shuffles an array or a list in place with a Fisher-Yates pass from the last index down, drawing
 * swap partners from Unity's random range.
 */
using System.Collections.Generic;

namespace EduUtils.Common
{
    /// <summary>
    /// Shuffles arrays and lists in place.
    /// </summary>
    public static class ArrayUtils
    {
        public static void randomize<T>(ref T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                // The int overload of Range excludes its maximum, so i + 1 lets item i stay put;
                // for i = 2, j is 0, 1 or 2.
                int j = UnityEngine.Random.Range(0, i + 1);
                (array[i], array[j]) = (array[j], array[i]);
            }
        }

        public static void randomizeList<T>(ref List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }
}
