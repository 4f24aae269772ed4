/*
 * Index helpers for IList: a linear search by predicate, a bounds test, a clamp into range and a
 * bounds-checked read.
 */
using System.Collections.Generic;

namespace CydaTec.Core.Extensions
{
    public static class ListExtentions
    {
        public static int FindIndex<T>(this IList<T> list, System.Predicate<T> predicate)
        {
            for (int i = 0; i < list.Count; ++i)
                if (predicate(list[i]))
                    return i;
            // Returns -1 when no item matches, including on an empty list.
            return -1;
        }

        public static bool IsValidIndex<T>(this IList<T> array, int index)
        {
            return (array != null) && (index >= 0) && (index < array.Count);
        }

        public static int GetValidIndex<T>(this IList<T> array, int index)
        {
            // Clamps into range: index 10 on a three-item list gives 2, and -5 gives 0; an empty
            // list also gives 0.
            return System.Math.Max(0, System.Math.Min(index, array.Count - 1));
        }
        public static bool TryGetIndexValue<T>(this IList<T> array, int index, out T value) {
            if (array.IsValidIndex(index)) {
                value = array[index];
                return true;
            }
            value = default; // Set default value and return false
            return false;
        }
    }
}
