/*
 * Shows one content item as an HTML page and offers commands that open its links, documents and
 * promotion. PrepareAsync takes the item through the base and then announces again the properties
 * computed from it. InitializeAsync loads the item's store first if none is set, then runs the
 * base initialization. Errors from loading the store and from opening links or documents go to
 * OnShowError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Content.Entities;
using Galdadex.Mvvm.Entities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Contents
{
    public class ContentViewModel : JalsaLio.Mvvm.Contents.ContentViewModel
    {
        /// <summary>
        /// True only when the item has a promotion id, and false when Item is null.
        /// </summary>
        public bool HavePromo => Item?.PromoId != null;

        public string StyledBody
        {
            get
            {
                var additional = string.Empty;

                // Only iOS gets the inline style, so other platforms render the body with an empty
                // head.
                if (Device.RuntimePlatform == Device.iOS)
                {
                     additional = "<style>*{font-family:SchulbuchNord-Normal;color:white;font-size:26px;}</style>";
                }

                // The body is inserted as it is. A null Item or Body gives an empty body element.
                return $"<html><head>{additional}</head><body>{Item?.Body}</body></html>";
            }
        }

        public ICommand OpenDocument { get; }
        public ICommand OpenPromo { get; }

        public override async Task InitializeAsync()
        {
            // A store that is already set is kept, and the base initialization runs either way.
            if (Store == null)
            {
                await LoadStore();
            }

            await base.InitializeAsync();
        }

        private async Task LoadStore()
        {
            // Without a store id nothing is loaded, and Store stays null.
            if (Item?.StoreId != null)
            {
                IsLoading = true;

                try
                {
                    Store = await StoreService.GetById(Item.StoreId.Value);
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    // IsLoading is reset on both the success path and the error path, so a failed
                    // lookup does not leave the page loading.
                    IsLoading = false;
                    await OnShowError(ex);
                }
            }
        }

        public ContentViewModel()
        {
            OpenDocument = new Command<ContentItem>(async item => {
                await DoOpenDocument(item);
            });

            OpenPromo = new Command(async () => {
                await DoOpenPromo();
            });
        }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // StyledBody and HavePromo are computed, so the view must be told to re-read them once
            // the item arrives.
            RaisePropertyChanged(nameof(StyledBody));
            RaisePropertyChanged(nameof(HavePromo));
        }

        private async Task DoOpenPromo()
        {
            // The promotion page gets the same content item wrapped in ShowArgs.
            var args = new ShowArgs<Content>(Item);
            await NavigationService.NavigateToAsync<ContentPromoViewModel>(args);
        }

        private async Task DoOpenDocument(ContentItem item)
        {
            try
            {
                // Only links and documents are handled. Any other item type does nothing.
                switch (item.ContentItemType)
                {
                    case ContentItem.ContentItemTypeEnum.Link:
                        await Browser.OpenAsync(item.Parameters.Url);

                        return;

                    case ContentItem.ContentItemTypeEnum.Document:
                        // A document without a file id does nothing, because there is no file to
                        // open.
                        if (item.Parameters.FileId != null)
                        {
                            var args = new DocumentArgs(item.Parameters.FileId.Value, item.Parameters.Name);

                            await NavigationService.NavigateToAsync<DocumentViewModel>(args);
                        }

                        return;
                }
            }
            catch (Exception ex)
            {
                await OnShowError(ex);
            }
        }
    }
}
