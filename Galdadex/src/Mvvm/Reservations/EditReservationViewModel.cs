/*
 * Adds reservation behavior to the base edit page. An OpenMap command shows the reservation's
 * store on a map, and it is guarded so repeated taps start only one navigation. Cancelling first
 * asks for confirmation through a two-button alert. Once the cancellation is done, the page shows
 * a success alert, removes the reservation from the Items list it was opened with, and navigates
 * back.
 */
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdadex.Mvvm.Stores;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Reservations
{
    public class EditReservationViewModel : JalsaLio.Mvvm.Reservations.EditReservationViewModel
    {
        private ICommand _openMap;
        /// <summary>
        /// Set while DoOpenMap awaits navigation, so a second call returns early instead of opening
        /// another map page.
        /// </summary>
        private bool _actionInProgress;

        public ICommand OpenMap
        {
            get => _openMap;
            protected set
            {
                if (Equals(_openMap, value))
                {
                    return;
                }

                _openMap = value;
                RaisePropertyChanged(nameof(OpenMap));
            }
        }

        private bool ActionInProgress
        {
            get { return _actionInProgress; }
            set
            {
                if (_actionInProgress == value)
                {
                    return;
                }

                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }

        public EditReservationViewModel()
        {
            OpenMap = new Command(async () => { await DoOpenMap(); });
        }

        protected override async Task OnCanceled()
        {
            await AlertService.Show(AlertType.Success, Session.GetLabel("RESERVATION_ALERT_CANCELED_MESSAGE"));

            // When the page was opened without a list, Items is null and this removal is skipped.
            Items?.Remove(Item);

            await NavigationService.NavigateBackAsync();
        }

        protected override async Task OnAskCancelConfirm(Action<bool> resultAction)
        {
            var message = Session.GetLabel("RESERVATION_ALERT_CANCEL_MESSAGE");

            // Only the accept button calls resultAction, and it passes true. No other path calls
            // it.
            await AlertService.Show(AlertType.Confirm, message, showTwoButtons: true,
                accept: () => resultAction(true));
        }

        private async Task DoOpenMap()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;

            // Passes the reservation's own Store, so Item must already have its Store filled in.
            await NavigationService.NavigateToAsync<StoreMapViewModel>(new ShowArgs<JalsaLio.Services.Store.Entities.Store>(Item.Store));

            ActionInProgress = false;
        }
    }
}
