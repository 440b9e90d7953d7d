/*
 * Builds a new reservation for the current customer and keeps the list of bookable time slots in
 * step with the chosen date. The constructor creates the draft Item and subscribes to its changes.
 * PrepareAsync takes the store and optional list from CreateReservationArgs, and InitializeAsync
 * loads the slots. Changing Item.ReservationDate reloads the slots, and picking a ReservationSlot
 * copies its StoreServiceId onto the draft. Slot loading reads Store.StoreId, so Store must be set
 * first; a null store ends in the error path.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Store.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Reservation.Entities;
using JalsaLio.Services.Store;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Reservations
{
    public class AddReservationViewModel : BaseShowViewModel<Services.Reservation.Entities.Reservation>
    {
        #region Services properties
        protected ReservationService ReservationService { get; }
        protected StoreService StoreService { get; }
        protected AuthenticationService AuthenticationService { get; }
        #endregion

        #region Public properties
        /// <summary>
        /// Starts as an empty list rather than null, so a bound view has a list before the first
        /// refresh.
        /// </summary>
        List<Slot> _slots = new List<Slot>();
        public List<Slot> Slots
        {
            get => _slots;
            set
            {
                // List<T> compares by reference, and DoRefreshSlots always assigns a new list, so
                // a refresh always raises PropertyChanged.
                if (Equals(Slots, value))
                {
                    return;
                }
                _slots = value;
                RaisePropertyChanged();
            }
        }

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

        Slot _reservationSlot;

        /// <summary>
        /// Setting this raises PropertyChanged, which OnBasePropertyChanged uses to copy the slot's
        /// StoreServiceId onto Item.
        /// </summary>
        public Slot ReservationSlot
        {
            get => _reservationSlot;
            set
            {
                if (Equals(_reservationSlot, value))
                {
                    return;
                }
                _reservationSlot = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Hook that runs after each successful slot refresh, once Slots and ReservationSlot are
        /// set and IsLoading is false. The default does nothing.
        /// </summary>
        protected virtual Task OnUpdateTimeSlots()
        {
            return Task.CompletedTask;
        }

        #endregion

        public AddReservationViewModel()
        {
            ReservationService = DependencyService.Resolve<ReservationService>();
            StoreService = DependencyService.Resolve<StoreService>();
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();

            // The draft starts on today's date with one seat and status Acquired. StoreId is
            // filled in later by PrepareAsync.
            Item = new Services.Reservation.Entities.Reservation
            {
                ReservationDate = DateTime.Today,
                CustomerId = AuthenticationService.CustomerId,
                SeatsNumber = 1,
                Status = Services.Reservation.Entities.Reservation.StatusEnum.Acquired
            };

            Item.PropertyChanged += OnItemPropertyChanged;
            PropertyChanged += OnBasePropertyChanged;
        }

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Any other kind of navigation data leaves Items, Store and Item.StoreId as they were.
            if (navigationData is Entities.CreateReservationArgs args)
            {
                Items = args.Items;
                Store = args.Store;
                // A null store gives Guid.Empty instead of throwing.
                Item.StoreId = Store?.StoreId ?? Guid.Empty;
            }
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Loads the slots for Item's current date and relies on Store already being set.
            await DoRefreshSlots();
        }

        protected virtual void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ReservationSlot))
            {
                // When the selection is cleared, the service id resets to Guid.Empty.
                Item.StoreServiceId = ReservationSlot?.StoreServiceId ?? Guid.Empty;
            }
        }

        /// <summary>
        /// This is async void because it is an event handler. DoRefreshSlots catches its own
        /// exceptions.
        /// </summary>
        protected virtual async void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Item.ReservationDate))
            {
                await DoRefreshSlots();
            }
        }

        private async Task DoRefreshSlots()
        {
            IsLoading = true;

            try
            {
                // Only the date part is sent, so a time stored on ReservationDate does not change
                // which day is queried.
                var affluence = await StoreService.GetAffluence(Store.StoreId, Item.ReservationDate.Date);

                var slots = new List<Slot>();

                // A null slot list from the service gives an empty Slots rather than an error.
                if (affluence.Slots != null)
                {
                    if (Item.ReservationDate.Date == DateTime.Today)
                    {
                        // For today, slots that have already started are dropped. At 14:20, a
                        // 14:00 slot is removed and a 14:30 slot is kept. The comparison is
                        // strict, so a slot starting exactly now is also dropped.
                        var tmpSlots = affluence.Slots.Where(s => s.FromTime.CompareTo(DateTime.Now.TimeOfDay) > 0).ToList();

                        // Only slots with positive availability remain, ordered by start time.
                        slots.AddRange(tmpSlots.Where(s => s.Availability > 0).OrderBy(s => s.FromTime).ToList());
                    }
                    else
                    {
                        slots.AddRange(affluence.Slots.Where(s => s.Availability > 0).OrderBy(s => s.FromTime).ToList());
                    }
                }

                Slots = slots;

                // Preselects the earliest open slot, or null when none remain. When the value
                // changes, OnBasePropertyChanged updates Item.StoreServiceId.
                ReservationSlot = Slots?.FirstOrDefault();

                IsLoading = false;

                await OnUpdateTimeSlots();
            }
            catch (Exception ex)
            {
                // If the service call or the filtering fails, Slots keeps its earlier value and
                // the error goes to OnShowError.
                IsLoading = false;
                await OnShowError(ex);
            }
        }
    }
}
