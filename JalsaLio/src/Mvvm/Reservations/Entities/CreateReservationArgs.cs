/*
 * Navigation argument that gives AddReservationViewModel the store to book at. The second
 * constructor also passes a reservation list that later screens add the new reservation to.
 */
using System.Collections.ObjectModel;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Store.Entities;

namespace JalsaLio.Mvvm.Reservations.Entities
{
    public class CreateReservationArgs : CreateArgs<Services.Reservation.Entities.Reservation>
    {
        #region Public properties
        public Services.Store.Entities.Store Store { get; }
        #endregion

        public CreateReservationArgs(Services.Store.Entities.Store store)
        {
            Store = store;
        }

        public CreateReservationArgs(Services.Store.Entities.Store store, ObservableCollection<Services.Reservation.Entities.Reservation> items) : base(items)
        {
            Store = store;
        }
    }
}
