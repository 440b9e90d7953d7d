/*
 * Extension that numbers items by their order and marks the first and last, for element types that
 * implement IListPosition.
 */
using System.Collections.Generic;
using System.Linq;
using JalsaLio.Common;

namespace JalsaLio.Utils
{
    public static class ListPositions
    {
        public static void HandleListPositions<T>(this IEnumerable<T> items)
        {
            // This checks the declared type T, so a sequence typed by a base type without
            // IListPosition is skipped even when its items implement it.
            if (typeof(IListPosition).IsAssignableFrom(typeof(T)))
            {
                // The sequence is enumerated twice, first to count and then to assign. A single
                // item ends up both first and last.
                var count = items.Count();
                var index = 0;
                foreach (var item in items)
                {
                    var obj = (IListPosition) item;
                    obj.ListPosition = index;
                    obj.ListIsFirst = index == 0;
                    obj.ListIsLast = index == (count - 1);
                    index++;
                }
            }
        }
    }
}
