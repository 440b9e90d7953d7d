/*
 * Shows a reservation draft with its store and chosen time slot, and the Save command creates it
 * for the customer. PrepareAsync must run first: it takes the draft, the optional list, the slot
 * and the store from ConfirmReservationArgs. Saving merges the slot's start time into the
 * reservation date and sends the reservation. It then adds the reservation to the list, logs the
 * event, shows a confirmation alert and calls the OnSaved hook. The alert's accept action calls
 * OnConfirmPopupClose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Store.Entities;
using Xamarin.Forms;
using System.Windows.Input;
using System.Web;
using JalsaLio.NativeServices;

namespace JalsaLio.Mvvm.Reservations
{
    public class ConfirmReservationViewModel : BaseShowViewModel<Services.Reservation.Entities.Reservation>
    {
        private readonly IFacebookService _facebookService;

        #region Services
        protected ReservationService ReservationService { get; }
        #endregion

        #region Public properties
        Services.Store.Entities.Store _store;
        public Services.Store.Entities.Store Store
        {
            get => _store;
            protected set
            {
                if (Equals(_store, value))
                {
                    return;
                }
                _store = value;
                RaisePropertyChanged();
            }
        }

        Slot _slot;

        public Slot Slot
        {
            get => _slot;
            protected set
            {
                if (Equals(_slot, value))
                {
                    return;
                }
                _slot = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand Save { get; }
        #endregion

        #region Public methods
        /// <summary>
        /// Hook that runs after the confirmation alert has been awaited. The default completes at
        /// once.
        /// </summary>
        protected virtual Task OnSaved(Services.Reservation.Entities.Reservation reservation)
        {
            return Task.FromResult(true);
        }
        #endregion

        public ConfirmReservationViewModel()
        {
            _facebookService = DependencyService.Resolve<IFacebookService>();
            ReservationService = DependencyService.Resolve<ReservationService>();

            // DoSave catches its own exceptions, so the async lambda does not let errors escape
            // the command.
            Save = new Command(async () => { await DoSave(); });
        }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Any other kind of navigation data leaves Item, Items and Slot as they were.
            if (navigationData is Entities.ConfirmReservationArgs args)
            {
                Item = args.Item;
                Items = args.Items;
                Slot = args.Slot;
                // The store is attached to the reservation itself. This view model's Store
                // property is not set here.
                Item.Store = args.Store;
            }
        }

        private async Task DoSave()
        {
            IsLoading = true;

            try
            {
                // A new id is generated on each call to DoSave, before the request is sent.
                Item.ReservationId = Guid.NewGuid();
                // Keeps the calendar day and replaces the time with the slot start. A day at
                // midnight plus a 19:30 FromTime gives that day at 19:30, and any earlier time on
                // the date is discarded.
                Item.ReservationDate = Item.ReservationDate.Date + Slot.FromTime;
                await ReservationService.CreateForCustomer(Item);

                // Items is null when the args came without a list; in that case the add is
                // skipped.
                if (Items != null)
                {
                    Items.Add(Item);
                }
                // SeatsNumber is nullable, so a missing value is logged as 0.
                _facebookService.LogReservation(Item.ReservationDate, Item.StoreId, Item.SeatsNumber.GetValueOrDefault());
                IsLoading = false;
                // The accept callback passes the saved reservation to OnConfirmPopupClose.
                await AlertService.Show(AlertType.Info, Session.GetLabel("RESERVATION_CONFIRM_MESSAGE"), accept: async () => { await OnConfirmPopupClose(Item); }, showAcceptButton: true);
                await OnSaved(Item);

            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        protected virtual Task OnConfirmPopupClose(Services.Reservation.Entities.Reservation reservation)
        {
            return Task.CompletedTask;
        }
    }
}
