/*
 * Base for detail screens that receive a ShowArgs<T> as navigation data, exposing its item and
 * keeping the caller's collection in Items.
 */
using JalsaLio.Mvvm.Base.Entities;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace JalsaLio.Mvvm.Base
{
    public abstract class BaseShowViewModel<T> : BaseViewModel
    {
        private ObservableCollection<T> items;
        private T item;

        protected ObservableCollection<T> Items
        {
            get { return items; }
            set
            {
                if (Equals(Items, value))
                    return;

                items = value;

                RaisePropertyChanged(nameof(Items));
            }
        }

        public T Item
        {
            get { return item; }
            protected set
            {
                if (Equals(item, value))
                    return;

                item = value;

                RaisePropertyChanged(nameof(Item));
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            // Other navigation data leaves Item and Items unchanged, and the base call runs either
            // way.
            if (navigationData is ShowArgs<T>)
            {
                var showArgs = (ShowArgs<T>)navigationData;

                // This is the same collection object the caller passed, so changes made through
                // Items reach the list it came from.
                Items = showArgs.Items;
                Item = showArgs.Item;
            }

            await base.PrepareAsync(navigationData);
        }
    }
}
