/*
 * Gives a promotion content screen its barcode. InitializeAsync first asks BarcodeService to
 * consume the barcode for the item's PromoId and stores the answer in Barcode, then runs the base
 * initialization. The base step runs whether or not the barcode loaded.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Barcode;
using JalsaLio.Services.Content.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Contents
{
    /// <summary>
    /// Base for a promotion's screen; loads the barcode of the content's promotion before the base
    /// initialization runs.
    /// </summary>
    public abstract class ContentPromoViewModel : BaseShowViewModel<Content>
    {
        private Services.Barcode.Entities.Barcode _barcode;

        public ContentPromoViewModel()
        {
            BarcodeService = DependencyService.Resolve<BarcodeService>();
        }

        protected BarcodeService BarcodeService { get; }

        public Services.Barcode.Entities.Barcode Barcode
        {
            get => _barcode;
            protected set
            {
                if (Equals(_barcode, value))
                    return;
                _barcode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Item must already hold the content when this runs, or LoadBarcode returns without a
        /// barcode.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await LoadBarcode();

            await base.InitializeAsync();
        }

        private async Task LoadBarcode()
        {
            // Content that is not linked to a promotion has no barcode.
            if (Item?.PromoId == null)
                return;

            try
            {
                IsLoading = true;

                Barcode = await BarcodeService.Consume(Item.PromoId.Value);

                IsLoading = false;
            }
            catch (Exception e)
            {
                // A failed consume leaves Barcode as it was and is shown through OnShowError. The
                // exception goes no further, so base.InitializeAsync still runs afterwards.
                IsLoading = false;

                await OnShowError(e);
            }
        }
    }
}
