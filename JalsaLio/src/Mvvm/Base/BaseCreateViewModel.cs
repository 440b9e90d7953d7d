/*
 * Base for screens that build one new entity and save it. Save's CanExecute asks the item's
 * IsValid, and the Item setter moves the PropertyChanged subscription to each new item so that
 * edits re-evaluate Save. PrepareAsync picks up the target list before the base preparation runs.
 * On save, the subclass's SaveItem does the work. The returned entity is added to the list, then
 * the save notice and OnAdded run in that order; any failure hides the loading state and shows the
 * error.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Base
{
    /// <summary>
    /// Create screen base: Item starts as a new T; CreateArgs&lt;T&gt; navigation data names the
    /// list the saved item is added to.
    /// </summary>
    public abstract class BaseCreateViewModel<T> : BaseViewModel where T : BaseEntity, new()
    {
        /// <summary>
        /// Stays null when the navigation data carried no CreateArgs; the saved item is then added
        /// nowhere.
        /// </summary>
        private ObservableCollection<T> items;
        private T item;
        private ICommand save;

        public BaseCreateViewModel()
        {
            // Item is set before Save exists, so the setter's ChangeCanExecute finds no command
            // yet; the Command evaluates CanDoSave itself once it is created.
            Item = new T();
            Save = new Command(async () => await DoSave(), CanDoSave);
        }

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

                // Unhooking the replaced item stops its later changes from refreshing Save.
                if (item != null)
                    item.PropertyChanged -= OnItemPropertyChanged;
                item = value;
                // Save follows the item's validity as its fields change.
                if (item != null)
                    item.PropertyChanged += OnItemPropertyChanged;

                RaisePropertyChanged(nameof(Item));
                (Save as Command)?.ChangeCanExecute();
            }
        }

        public ICommand Save
        {
            get => save;
            protected set
            {
                if (Equals(save, value))
                    return;

                save = value;
                RaisePropertyChanged();
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            if (navigationData is CreateArgs<T>)
            {
                Items = ((CreateArgs<T>)navigationData).Items;
            }

            await base.PrepareAsync(navigationData);
        }

        /// <summary>
        /// Subclasses store the item and return the stored version; a null result adds nothing to
        /// Items but still shows the save notice.
        /// </summary>
        protected abstract Task<T> SaveItem(T item);

        protected virtual Task OnAdded()
        {
            return Task.FromResult(true);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (Save as Command)?.ChangeCanExecute();
        }

        private bool CanDoSave()
        {
            return Item.IsValid();
        }

        /// <summary>
        /// The item returned by SaveItem is added to Items.
        /// </summary>
        private async Task DoSave()
        {
            IsLoading = true;

            try
            {
                var result = await SaveItem(Item);

                if (result != null)
                {
                    Items?.Add(result);
                }

                // Loading ends before the notice is shown, so the indicator is gone while the user
                // reads it.
                IsLoading = false;

                await OnShowSave();
                await OnAdded();
            }
            catch (Exception e)
            {
                // Errors from SaveItem, OnShowSave or OnAdded all land here; one thrown by OnAdded
                // comes after the item was already added.
                IsLoading = false;
                await OnShowError(e);
            }
        }
    }
}
