/*
 * Carries a reservation draft, its store and the chosen slot to ConfirmReservationViewModel, whose
 * PrepareAsync reads Item, Items, Slot and Store from it.
 */
using System.Collections.ObjectModel;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Store.Entities;

namespace JalsaLio.Mvvm.Reservations.Entities
{
    public class ConfirmReservationArgs : EditArgs<Services.Reservation.Entities.Reservation>
    {
        #region Public properties
        public Services.Store.Entities.Store Store { get; }

        public Slot Slot { get; }
        #endregion

        public ConfirmReservationArgs(Services.Store.Entities.Store store, Slot slot, Services.Reservation.Entities.Reservation reservation)
            : base(reservation)
        {
            Store = store;
            Slot = slot;
        }

        /// <summary>
        /// Also passes a reservation list, which the confirm screen adds the saved reservation to.
        /// The other constructor supplies no list, so Items stays null there.
        /// </summary>
        public ConfirmReservationArgs(Services.Store.Entities.Store store, Slot slot, Services.Reservation.Entities.Reservation reservation, ObservableCollection<Services.Reservation.Entities.Reservation> items)
            : base(items, reservation)
        {
            Store = store;
            Slot = slot;
        }
    }
}
