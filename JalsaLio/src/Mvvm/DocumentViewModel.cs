/*
 * Show view model for a File that resolves the document service and works out which id it is
 * about. PrepareAsync lets the base class read the navigation data first; if that produced an
 * Item, its FileId is used, otherwise a ShowArgs<Guid> payload supplies the id directly.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Document;
using JalsaLio.Services.Document.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{ 
    public class DocumentViewModel : BaseShowViewModel<File>
    {
        private Guid _itemId;

        public DocumentViewModel()
        {
            DocumentService = DependencyService.Resolve<DocumentService>();
        }

        protected DocumentService DocumentService { get; }

        public Guid ItemId
        {
            get => _itemId;
            protected set
            {
                // An equal id returns early, so preparing again with the same id raises no change.
                if (_itemId == value) return;
                _itemId = value;
                RaisePropertyChanged(nameof(ItemId));
            }
        }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            if (Item != null)
            {
                ItemId = Item.FileId;
            }
            else if (navigationData is ShowArgs<Guid> args)
            {
                ItemId = args.Item;
            }
        }
    }
}
