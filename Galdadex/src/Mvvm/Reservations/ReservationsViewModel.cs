/*
 * Lists the user's reservations in one unpaginated load. Arrived and cancelled bookings are
 * filtered out, and each remaining reservation is given its Store object from the full store list.
 * Selecting a reservation opens the edit page with the shared Items list. The OpenReservations
 * command opens the store chooser to start a new booking; it is enabled from
 * Session.HaveReservations and guarded against double taps. ShowAddButton is recomputed on every
 * IsLoading or HaveItems change and stays false until the first such change.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Reservation.Entities;
using JalsaLio.Services.Store;
using JalsaLio.Services.Store.Entities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Reservations
{
    public class ReservationsViewModel : JalsaLio.Mvvm.Reservations.ReservationsViewModel
    {
        private StoreService _storeService;
        /// <summary>
        /// Becomes true on the first IsLoading or HaveItems change and is never reset.
        /// </summary>
        private bool _isFirstLoadingDone;
        private bool _actionInProgress;

        protected override bool WithPagination => false;

        private StoreService StoreService
        {
            get => _storeService;
            set
            {
                if (Equals(_storeService, value))
                {
                    return;
                }

                _storeService = value;
                RaisePropertyChanged(nameof(StoreService));
            }
        }

        public bool ActionInProgress
        {
            get => _actionInProgress;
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

        public ICommand OpenReservations { get; }
        
        /// <summary>
        /// For example, once loading ends with no items, all three conditions are true and the
        /// button shows. While loading, or when items exist, it is hidden.
        /// </summary>
        public bool ShowAddButton => _isFirstLoadingDone && !IsLoading && !HaveItems;

        public ReservationsViewModel()
        {
            StoreService = DependencyService.Resolve<StoreService>();
            OpenReservations = new Command(OpenReservationsPage, CanOpenReservationsPage);
        }

        protected override void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnBasePropertyChanged(sender, e);

            if (e.PropertyName == nameof(IsLoading) || e.PropertyName == nameof(HaveItems))
            {
                // Any change to these two properties, including the start of loading, marks the
                // first load as done. ShowAddButton still stays false while IsLoading is true.
                _isFirstLoadingDone = true;
                RaisePropertyChanged(nameof(ShowAddButton));
            }
        }

        protected override async Task OnItemSelected(Reservation item)
        {
            // Passing Items lets the edit page remove this reservation from the same list when it
            // is cancelled.
            await NavigationService.NavigateToAsync<EditReservationViewModel>(new EditArgs<Reservation>(Items, item));
        }

        protected override async Task<PaginationResponse<List<Reservation>>> GetItems(RequestOptions requestOptions)
        {
            var reservations = await base.GetItems(requestOptions);

            // Arrived and cancelled bookings are dropped here, so the returned Data can be
            // shorter than the server page.
            reservations.Data = reservations.Data
                .Where(r => r.Status != Reservation.StatusEnum.Arrived && r.Status != Reservation.StatusEnum.Cancelled)
                .ToList();

            // Fetches every store, including child data, on each GetItems call, then matches
            // stores to reservations by StoreId.
            var storesPagination = await StoreService.GetAll(new RequestOptions().IncludeChild());
            foreach (var reservation in reservations.Data)
            {
                // A reservation with no matching StoreId gets a null Store. For example, with
                // stores 3 and 7 loaded, StoreId 7 gets store 7 and StoreId 9 gets null.
                reservation.Store = storesPagination.Data.FirstOrDefault(s => s.StoreId == reservation.StoreId);
            }

            return reservations;
        }

        /// <summary>
        /// ActionInProgress stops a second tap from starting another navigation to the store
        /// chooser while the first is pending.
        /// </summary>
        private async void OpenReservationsPage()
        {
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;

            await NavigationService.NavigateToAsync<ChooseStoreReservationViewModel>();

            ActionInProgress = false;
        }

        private bool CanOpenReservationsPage()
        {
            // Whether the command is enabled depends only on the session's HaveReservations flag.
            return Session.HaveReservations;
        }
    }
}
