/*
 * Extension helpers for `ObservableCollection<T>`. `FromList` copies a list into a new collection,
 * `AddRange` appends items one by one, and `Replace` swaps an item in place. Each `Add`, `Remove`
 * or `Insert` raises its own change notification, and a null list throws from its `foreach`.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JalsaLio.Helpers
{
    public static class ObservableHelper
    {
        public static ObservableCollection<T> FromList<T>(List<T> list)
        {
            var observable = new ObservableCollection<T>();
            foreach (var item in list)
            {
                observable.Add(item);
            }
            return observable;
        }

        /// <summary>
        /// Removes the first equal item, then inserts the new one at that index to preserve order.
        /// Nothing happens if `oldValue` is absent.
        /// </summary>
        public static void Replace<T>(this ObservableCollection<T> collection, T oldValue, T newValue)
        {
            var index = collection.IndexOf(oldValue);
            if (index >= 0)
            {
                collection.Remove(oldValue);
                collection.Insert(index, newValue);
            }
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, List<T> list)
        {
            foreach (var item in list)
            {
                collection.Add(item);
            }
        }
    }
}
