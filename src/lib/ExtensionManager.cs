/*
 * UppercaseFirst and LowercaseFirst change only the first character and return null or empty
 * strings unchanged; Shuffle reorders a list in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace lib
{
    /// <summary>
    /// String and list helpers, called both as statics and as extensions.
    /// </summary>
    public static class ExtensionManager
    {
        public static string UppercaseFirst(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        public static string LowercaseFirst(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return char.ToLower(s[0]) + s.Substring(1);
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            // Walks back from the end, swapping each slot with a random slot at or before it.
            for (int i = list.Count - 1; i > 0; i--)
            {
                // Unity's int Random.Range excludes its maximum, so i + 1 lets j equal i; for i =
                // 2, j is 0, 1 or 2.
                int j = Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }
    }
}
