/*
 * Navigation argument holding only a collection; the parameterless constructor leaves Items null.
 */
using System.Collections.ObjectModel;

namespace JalsaLio.Mvvm.Base.Entities
{
    public class CreateArgs<T>
    {
        public CreateArgs()
        {
        }

        public CreateArgs(ObservableCollection<T> items)
        {
            Items = items;
        }

        public ObservableCollection<T> Items { get; }
    }
}
