/*
 * Navigation argument read by BaseShowViewModel.PrepareAsync; the single-item constructor leaves
 * Items null, and that method assigns it as is.
 */
using System.Collections.ObjectModel;

namespace JalsaLio.Mvvm.Base.Entities
{
    public class ShowArgs<T>
    {
        public ShowArgs(T item)
        {
            Item = item;
        }

        public ShowArgs(ObservableCollection<T> items, T item)
        {
            Items = items;
            Item = item;
        }

        public ObservableCollection<T> Items { get; }

        public T Item { get; }
    }
}
