/*
 * Base for screens that change or remove an existing entity. PrepareAsync takes the item and its
 * list from EditArgs and hands the item to ChangesTracker. Saving calls the subclass's SaveItem,
 * swaps the returned entity into Item and the list, then tracks the item again. Deleting first
 * asks through OnAskDeleteConfirm; only then does it call DeleteItem, remove the item from the
 * list and call Apply on the tracker. The Reset added to Disposables runs when the view model is
 * disposed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Helpers;
using JalsaLio.Mvvm.Base.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Base
{
    /// <summary>
    /// Edit screen base filled from EditArgs&lt;T&gt; navigation data. Changes to Item are tracked;
    /// those not saved are undone when the view-model is disposed.
    /// </summary>
    public abstract class BaseEditViewModel<T> : BaseViewModel where T : BaseEntity
    {
        /// <summary>
        /// Null when EditArgs gave no list; saves and deletes then change only Item.
        /// </summary>
        private ObservableCollection<T> items;
        private T item;
        private ICommand save;
        private ICommand delete;

        public BaseEditViewModel()
        {
            Save = new Command(async () => await DoSave(), CanDoSave);
            Delete = new Command(async () => await DoDelete(), CanDoDelete);

            Disposables.Add(() => ChangesTracker.Reset());
        }

        /// <summary>
        /// One tracker per view model; it follows whichever item PrepareAsync or DoSave last passed
        /// to Track.
        /// </summary>
        protected ModelChangesTracker ChangesTracker { get; } = new ModelChangesTracker();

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

                if (item != null)
                    item.PropertyChanged -= OnItemPropertyChanged;
                item = value;
                // Save follows the item's validity as its fields change.
                if (item != null)
                    item.PropertyChanged += OnItemPropertyChanged;

                RaisePropertyChanged(nameof(Item));
                (Delete as Command)?.ChangeCanExecute();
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

        public ICommand Delete
        {
            get => delete;
            protected set
            {
                if (Equals(delete, value))
                    return;

                delete = value;
                RaisePropertyChanged();
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            // Other navigation data leaves Item null, and both commands stay disabled.
            if (navigationData is EditArgs<T>)
            {
                var editArgs = (EditArgs<T>)navigationData;

                Items = editArgs.Items;
                Item = editArgs.Item;
                // Tracking starts after Item is set, so the baseline is the item as it arrived.
                ChangesTracker.Track(Item);
            }

            await base.PrepareAsync(navigationData);
        }

        /// <summary>
        /// Returns the stored entity; null keeps the current Item but still counts as a save.
        /// </summary>
        protected abstract Task<T> SaveItem(T item);

        protected abstract Task DeleteItem(T item);

        protected virtual Task OnSaved()
        {
            return Task.FromResult(true);
        }

        protected virtual Task OnDeleted()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Subclasses ask the user and call resultAction with the answer; this default never calls
        /// it, so no delete happens.
        /// </summary>
        protected virtual Task OnAskDeleteConfirm(Action<bool> resultAction)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The saved item returned by SaveItem replaces Item, also in Items, and becomes the new
        /// tracked baseline.
        /// </summary>
        private async Task DoSave()
        {
            IsLoading = true;

            try
            {
                var result = await SaveItem(Item);

                if (result != null)
                {
                    // IndexOf finds the current Item before it is replaced; -1, from a missing
                    // list or an item not in it, skips the swap. E.g. editing the third entry puts
                    // the result at index 2.
                    var index = Items?.IndexOf(Item) ?? -1;
                    if (index >= 0)
                        Items[index] = result;

                    Item = result;
                }

                // Runs also when the result is null, so the edited Item itself becomes the
                // baseline then.
                ChangesTracker.Track(Item);

                IsLoading = false;

                await OnShowSave();
                await OnSaved();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        private async Task DoDelete()
        {
            // Deletion proceeds only when the user confirms and an item is loaded.
            await OnAskDeleteConfirm(async (result) =>
            {
                // Item is checked when the answer arrives, not when Delete was tapped.
                if (Item == null || !result)
                {
                    return;
                }

                // The callback is an Action, so DoDelete does not wait for the deletion it starts;
                // the try/catch keeps its errors inside the callback.
                IsLoading = true;

                try
                {
                    await DeleteItem(Item);

                    // Reached only after DeleteItem succeeds; a failure leaves Items and the
                    // tracker as they were.
                    Items?.Remove(Item);
                    ChangesTracker.Apply();

                    IsLoading = false;

                    await OnDeleted();
                }
                catch (Exception e)
                {
                    IsLoading = false;
                    await OnShowError(e);
                }
            });
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (Save as Command)?.ChangeCanExecute();
        }

        private bool CanDoSave()
        {
            // Item is null until PrepareAsync receives EditArgs, so the null check keeps
            // CanExecute from throwing before then.
            return Item != null && Item.IsValid();
        }

        private bool CanDoDelete()
        {
            return Item != null;
        }
    }
}
