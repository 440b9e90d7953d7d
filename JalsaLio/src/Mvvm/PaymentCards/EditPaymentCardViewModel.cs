/*
 * Shows one saved payment card and lets the user delete it or make it the default. SetDefault is
 * enabled only for a loaded card that is not already the default. Every property change re-queries
 * both that command and the base Delete command. That handler is removed through Disposables.
 * SaveItem calls no service and hands back the same item.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.PaymentCard;
using JalsaLio.Services.PaymentCard.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.PaymentCards
{
    public abstract class EditPaymentCardViewModel : BaseEditViewModel<CustomerCard>
    {
        private ICommand setDefault;

        public EditPaymentCardViewModel()
        {
            PaymentCardService = DependencyService.Resolve<PaymentCardService>();
            SetDefault = new Command(async () => await DoSetDefault(), CanDoSetDefault);

            PropertyChanged += OnBasePropertyChanged;
            // Unsubscribing on dispose stops this view model from re-querying commands after it is
            // torn down.
            Disposables.Add(() =>
            {
                PropertyChanged -= OnBasePropertyChanged;
            });
        }

        protected PaymentCardService PaymentCardService { get; }

        public ICommand SetDefault
        {
            get => setDefault;
            protected set
            {
                if (Equals(setDefault, value))
                {
                    return;
                }

                setDefault = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Called only after a successful set-default, with loading already cleared; the default
        /// does nothing.
        /// </summary>
        protected virtual Task OnSettedDefault()
        {
            return Task.FromResult(true);
        }

        protected virtual void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (Delete as Command)?.ChangeCanExecute();
            (SetDefault as Command)?.ChangeCanExecute();
        }

        protected override async Task DeleteItem(CustomerCard item)
        {
            await PaymentCardService.DeleteForCustomer(item.CustomerCardId);
        }

        protected override Task<CustomerCard> SaveItem(CustomerCard item)
        {
            return Task.FromResult(item);
        }

        private async Task DoSetDefault()
        {
            if (Item == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                // The service call comes first; if it throws, no local flag changes and the error
                // is shown instead.
                await PaymentCardService.SetDefaultForCustomer(Item.CustomerCardId);

                // Every card in Items is cleared before Item is set. Example: with cards A
                // (default) and B, making B default leaves A false and B true.
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        item.IsDefault = false;
                    }
                }

                Item.IsDefault = true;

                ChangesTracker.Apply();

                IsLoading = false;

                await OnSettedDefault();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Re-queried on every property change, so the command disables as soon as IsDefault
        /// becomes true.
        /// </summary>
        private bool CanDoSetDefault()
        {
            return Item != null && !Item.IsDefault;
        }
    }
}
