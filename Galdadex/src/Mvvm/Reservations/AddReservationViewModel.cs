/*
 * Adapts the shared reservation form for the app's screens: it builds the list of party sizes a
 * user can pick, formats the time and party-size labels, collapses expanded picker sections, and
 * opens the confirmation page. The party-size list, both labels and the confirm command's enabled
 * state are all refreshed from OnBasePropertyChanged and OnItemPropertyChanged. Whenever the base
 * model reports a new ReservationSlot, IsLoading or Item change, these handlers re-raise the
 * dependent properties so bindings redraw. ActionInProgress blocks a second navigation while one
 * is awaiting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Mvvm.Reservations.Entities;
using JalsaLio.Services.Reservation.Entities;
using JalsaLio.Services.Store.Entities;
using Galdadex.Mvvm.Entities;
using Galdadex.NativeServices;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Reservations
{
    public class AddReservationViewModel : JalsaLio.Mvvm.Reservations.AddReservationViewModel
    {
        #region Constructors
        public AddReservationViewModel() : base()
        {
            PersonNumbers = new List<int>();
            OpenConfirm = new Command(OpenConfirmPage, CanOpenConfirmPage);
            ReservationDateChanged = new Command(DoReservationDateChanged);
            ReservationTimeChanged = new Command(DoReservationTimeChanged);
            ReservationPersonsChanged = new Command(DoReservationPersonsChanged);
            Swipe = new Command(DoSwipe);
            // Routes this instance's own PropertyChanged events into OnBasePropertyChanged, which
            // derives PersonNumbers and the labels from ReservationSlot and IsLoading.
            PropertyChanged += OnBasePropertyChanged;
        }
        #endregion

        #region Values
        private List<int> _personNumbers;
        private bool _actionInProgress;
        private ICommand _swipe;
        
        private bool _dateExpanded;
        private bool _timeExpanded;
        private bool _personsExpanded;
        #endregion
        
        #region Properties
        public List<int> PersonNumbers
        {
            get => _personNumbers;
            set
            {
                // Lists are compared by reference, so every newly built list from
                // OnBasePropertyChanged is stored and raised, even when its contents match the old
                // one.
                if (Equals(this.PersonNumbers, value))
                    return;
            
                _personNumbers = value;
                RaisePropertyChanged();
            }
        }
        
        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value)
                    return;

                _actionInProgress = value;
                RaisePropertyChanged();
            }
        }
        #endregion
        
        #region Commands
        public ICommand OpenConfirm { get; }
        public ICommand Swipe
        {
            get => _swipe;
            protected set
            {
                if (Equals(_swipe, value))
                    return;
                
                _swipe = value;
                RaisePropertyChanged();
            }
        }
        
        public ICommand ReservationDateChanged { get; }
        public ICommand ReservationTimeChanged { get; }
        public ICommand ReservationPersonsChanged { get; }
        #endregion
        
        #region Public Properties
        public string PersonsTitle
        {
            get
            {
                // Shows a placeholder until a slot is loaded, so the label never formats a count
                // for a closed or pending slot.
                if (IsLoading || !IsInitialized || ReservationSlot == null)
                    return "-";

                // A count of 1 takes the singular label and any other value the plural one; for
                // example, 3 formats RESERVATION_PEOPLE with 3.
                if (Item?.SeatsNumber == 1)
                    return string.Format(Session.GetLabel("RESERVATION_PERSON"), Item?.SeatsNumber);
                
                return string.Format(Session.GetLabel("RESERVATION_PEOPLE"), Item?.SeatsNumber);
            }
        }

        public string ReservationTime
        {
            get
            {
                if (IsLoading || !IsInitialized)
                    return "-";
                
                // Once loading has finished, a missing slot means no reservation time is offered,
                // so the closed label is shown instead of a time.
                if (ReservationSlot == null)
                    return Session.GetLabel("RESERVATION_CLOSED");

                return ReservationSlot.FromTimeFormatted;
            }
        }

        public bool HaveReservationSlot => ReservationSlot != null;

        public bool DateExpanded
        {
            get => _dateExpanded;
            set
            {
                if (_dateExpanded == value)
                    return;

                _dateExpanded = value;
                RaisePropertyChanged();
            }
        }

        public bool TimeExpanded
        {
            get => _timeExpanded;
            set
            {
                if (_timeExpanded == value)
                    return;

                _timeExpanded = value;
                RaisePropertyChanged();
            }
        }

        public bool PersonsExpanded
        {
            get => _personsExpanded;
            set
            {
                if (_personsExpanded == value)
                    return;

                _personsExpanded = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Protected Methods
        protected override void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnBasePropertyChanged(sender, e);
            
            // Rebuilds the choices as 1..Availability; for example, Availability 4 gives [1, 2, 3,
            // 4], while a null slot or 0 gives an empty list.
            if (e.PropertyName == nameof(ReservationSlot))
            {
                var personNumbers = new List<int>();
                var seats = ReservationSlot?.Availability ?? 0;
                for (var i = 1; i <= seats; i++)
                {
                    personNumbers.Add(i);
                }

                PersonNumbers = personNumbers;

                RaisePropertyChanged(nameof(PersonsTitle));
                RaisePropertyChanged(nameof(ReservationTime));
                RaisePropertyChanged(nameof(HaveReservationSlot));
            }
            else if (e.PropertyName == nameof(IsLoading))
            {
                RaisePropertyChanged(nameof(PersonsTitle));
                RaisePropertyChanged(nameof(ReservationTime));
            }

            ((Command) OpenConfirm)?.ChangeCanExecute();
        }

        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnItemPropertyChanged(sender, e);
            
            if (e.PropertyName == nameof(Reservation.SeatsNumber))
            {
                RaisePropertyChanged(nameof(PersonsTitle));
            }

            if (e.PropertyName == nameof(Reservation.ReservationDate))
            {
                // Picking a date closes the date section automatically, without waiting for the
                // date-changed command.
                DateExpanded = false;
            }
            
            ((Command) OpenConfirm)?.ChangeCanExecute();
        }
        #endregion
        
        #region Private Methods
        private async void OpenConfirmPage()
        {
            if (ActionInProgress)
                return;

            // The confirmation page receives a new Reservation built from the form's current
            // values rather than the bound Item itself.
            var reservation = new Reservation()
            {
                ReservationId = Item.ReservationId,
                StoreId = Item.StoreId,
                StoreServiceId = Item.StoreServiceId,
                CustomerId = Item.CustomerId,
                ReservationDate = Item.ReservationDate,
                SeatsNumber = Item.SeatsNumber,
                Note = Item.Note
            };
            var args = new ConfirmReservationArgs(Store, ReservationSlot, reservation, Items);
            
            // The flag is raised only after the arguments are built and cleared once navigation
            // completes, so taps made during navigation return early.
            ActionInProgress = true;
            await NavigationService.NavigateToAsync<ConfirmReservationViewModel>(args);
            ActionInProgress = false;
        }

        private bool CanOpenConfirmPage()
        {
            // Requires a non-empty service id and at least one seat; a null Item or a null seat
            // count makes the comparison false and disables the button.
            return Item?.StoreServiceId != null && Item.StoreServiceId != Guid.Empty && Item?.SeatsNumber > 0;
        }

        private void DoSwipe()
        {
            DependencyService.Get<IKeyboardService>().DismissKeyboard();
        }

        private void DoReservationDateChanged()
        {
            if (DateExpanded)
                DateExpanded = false;
        }
        
        private void DoReservationTimeChanged()
        {
            if (TimeExpanded)
                TimeExpanded = false;
        }
        
        private void DoReservationPersonsChanged()
        {
            // Each changed command only collapses its own section, and only when that section is
            // open, so an extra change notification is not raised.
            if (PersonsExpanded)
                PersonsExpanded = false;
        }
        #endregion
    }
}
