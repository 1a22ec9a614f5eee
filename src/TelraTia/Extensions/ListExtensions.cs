using System.Collections.Generic;

namespace TelraTia.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Adds the item unless the list already holds it.
        /// </summary>
        public static void AddUniqueOnly<T>(this List<T> list, T item)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }

        public static void AddRangeUniqueOnly<T>(this List<T> list, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                list.AddUniqueOnly(item);
            }
        }

        /// <summary>
        /// Puts the items in a random order.
        /// </summary>
        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
