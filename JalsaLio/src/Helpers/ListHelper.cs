/*
 * Replaces the first occurrence of a value in place: for [a, b, c], replacing b with x gives [a,
 * x, c], and a missing value changes nothing.
 */
using System.Collections.Generic;

namespace JalsaLio.Helpers
{
    public static class ListHelper
    {
        public static void Replace<T>(this List<T> list, T oldValue, T newValue)
        {
            var index = list.IndexOf(oldValue);
            if (index != -1)
            {
                list.Remove(oldValue);
                list.Insert(index, newValue);
            }
        }
    }
}
