/*
 * Keeps the store a content screen belongs to next to its content item. StoreService is resolved
 * once in the constructor for subclasses, and Store raises PropertyChanged only when a different
 * value is assigned.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Content.Entities;
using JalsaLio.Services.Store;
using JalsaLio.Services.Store.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Contents
{
    /// <summary>
    /// Base for a single content screen, with the store the content belongs to.
    /// </summary>
    public abstract class ContentViewModel : BaseShowViewModel<Content>
    {
        private Store _store;

        public ContentViewModel()
        {
            StoreService = DependencyService.Resolve<StoreService>();
        }

        protected StoreService StoreService { get; }

        public Store Store
        {
            get => _store;
            // Only subclasses can assign Store; this class never loads it.
            protected set
            {
                if (Equals(_store, value))
                    return;
                _store = value;
                RaisePropertyChanged();
            }
        }
    }
}
