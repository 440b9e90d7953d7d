/*
 * Navigation argument pairing an item with an optional collection; the single-item constructor
 * leaves Items null.
 */
using System.Collections.ObjectModel;

namespace JalsaLio.Mvvm.Base.Entities
{
    public class EditArgs<T>
    {
        public EditArgs(T item)
        {
            Item = item;
        }

        public EditArgs(ObservableCollection<T> items, T item)
        {
            Items = items;
            Item = item;
        }

        public ObservableCollection<T> Items { get; }

        public T Item { get; }
    }
}
