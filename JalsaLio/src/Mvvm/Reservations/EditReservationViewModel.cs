/*
 * Base class for showing a reservation with a Cancel command that cancels it for the customer. The
 * command is enabled only while the reservation lies in the future and is Acquired or Confirmed.
 * Every property change on the view model re-evaluates that state. Cancelling first asks for
 * confirmation through a callback, then calls the service, marks the item CancelledByCustomer and
 * passes it to ChangesTracker.Track. SaveItem and DeleteItem make no service calls.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Reservation;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Reservations
{
    public abstract class EditReservationViewModel : BaseEditViewModel<Services.Reservation.Entities.Reservation>
    {
        #region Services
        protected ReservationService ReservationService { get; }
        #endregion

        #region Public properties
        ICommand _cancel;

        public ICommand Cancel
        {
            get => _cancel;
            protected set
            {
                if (Equals(_cancel, value))
                {
                    return;
                }
                _cancel = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Hook that runs after a successful cancel. The default does nothing.
        /// </summary>
        protected virtual Task OnCanceled()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// DoCancel goes on only when an override invokes resultAction with true. This default
        /// returns without invoking it, so Cancel has no effect unless overridden.
        /// </summary>
        protected virtual Task OnAskCancelConfirm(Action<bool> resultAction)
        {
            return Task.FromResult(true);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Re-queries CanDoCancel whenever this view model raises PropertyChanged, so the command's
        /// enabled state follows changes such as a new Item.
        /// </summary>
        public virtual void OnBasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            (Cancel as Command)?.ChangeCanExecute();
        }

        /// <summary>
        /// Returns the item unchanged, without any service call.
        /// </summary>
        protected override Task<Services.Reservation.Entities.Reservation> SaveItem(Services.Reservation.Entities.Reservation item)
        {
            return Task.FromResult(item);
        }

        protected override Task DeleteItem(Services.Reservation.Entities.Reservation item)
        {
            return Task.FromResult(true);
        }
        #endregion

        #region Private methods
        private async Task DoCancel()
        {
            // The callback is async but is typed as Action<bool>, so DoCancel does not await its
            // work. Errors are handled inside the callback.
            await OnAskCancelConfirm(async (result) =>
        {
            // A declined prompt or a missing item stops here.
            if (Item == null || !result)
            {
                return;
            }

            IsLoading = true;

            try
            {
                await ReservationService.CancelForCustomer(Item.ReservationId);

                // The status is changed locally only after the service call succeeds.
                Item.Status = Services.Reservation.Entities.Reservation.StatusEnum.CancelledByCustomer;
                ChangesTracker.Track(Item);

                IsLoading = false;

                await OnCanceled();

            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        });
        }

        private bool CanDoCancel()
        {
            // A Confirmed reservation whose time has passed cannot be cancelled, and neither can
            // one that is CancelledByCustomer. The time is compared against local DateTime.Now.
            return Item != null && Item.ReservationDate > DateTime.Now && (Item.Status == Services.Reservation.Entities.Reservation.StatusEnum.Acquired || Item.Status == Services.Reservation.Entities.Reservation.StatusEnum.Confirmed);
        }
        #endregion

        public EditReservationViewModel()
        {
            ReservationService = DependencyService.Resolve<ReservationService>();

            Cancel = new Command(async () => { await DoCancel(); }, CanDoCancel);

            PropertyChanged += OnBasePropertyChanged;
            // The unsubscribe is registered in Disposables so it runs with the view model's other
            // cleanup.
            Disposables.Add(() =>
            {
                PropertyChanged -= OnBasePropertyChanged;
            });
        }
    }
}
