/*
 * Lets the user pick a take-away pickup slot for a store and then opens a take-away transaction
 * for that slot. PrepareAsync stores the session passed in through navigation. InitializeAsync
 * then loads the store's slots for the current time, keeps those with free capacity and preselects
 * the first one. The StartTransaction command is enabled only while a slot is selected, and a
 * PropertyChanged handler on this same instance keeps that state in step. Starting a transaction
 * saves the previous cart items, creates the transaction, and writes it and the slot into the
 * shared session; subclasses react through the two protected hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Payment;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.Store;
using JalsaLio.Services.Store.Entities;
using JalsaLio.Services.TakeAway;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.TakeAway
{
    public class ChooseTimeTakeAwayViewModel : BaseViewModel
    {
        private List<TimeSlot> timeSlots;
        private TakeAwaySession takeAwaySession;
        private ICommand startTransaction;
        private StoreService storeService;
        private PaymentService paymentService;
        private TakeAwayService takeAwayService;
        private TimeSlot currentTimeSlot;

        public ChooseTimeTakeAwayViewModel()
        {
            StoreService = DependencyService.Resolve<StoreService>();
            PaymentService = DependencyService.Resolve<PaymentService>();
            TakeAwayService = DependencyService.Resolve<TakeAwayService>();
            StartTransaction = 
                new Command(async () => await DoStartTransaction(), CanDoStartTransaction);

            // Subscribing to its own PropertyChanged means every change of CurrentTimeSlot
            // refreshes the command's enabled state, whichever code path set it.
            this.PropertyChanged += OnBasePropertyChanged;
        }

        #region Events

        private void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The match is on the property name string, so renaming CurrentTimeSlot without
            // updating this literal would stop the command from re-evaluating
            // CanDoStartTransaction.
            if (e.PropertyName == "CurrentTimeSlot")
            {
                this.RaisePropertyChanged("TakeOutTime");
                ((Command)this.StartTransaction).ChangeCanExecute();
            }
        }

        #endregion

        #region Public properties

        public TakeAwaySession TakeAwaySession
        {
            get => takeAwaySession;
            protected set
            {
                if (Equals(this.takeAwaySession, value))
                {
                    return;
                }

                this.takeAwaySession = value;
                this.RaisePropertyChanged("TakeAwaySession");
            }
        }


        protected StoreService StoreService
        {
            get => storeService;
            set
            {
                if (Equals(this.storeService, value))
                {
                    return;
                }

                this.storeService = value;
                this.RaisePropertyChanged("StoreService");
            }
        }


        protected PaymentService PaymentService
        {
            get => paymentService;
            set
            {
                if (Equals(this.paymentService, value))
                {
                    return;
                }

                this.paymentService = value;
                this.RaisePropertyChanged("PaymentService");
            }
        }


        protected TakeAwayService TakeAwayService
        {
            get => takeAwayService;
            set
            {
                if (Equals(this.takeAwayService, value))
                {
                    return;
                }

                this.takeAwayService = value;
                this.RaisePropertyChanged("TakeAwayService");
            }
        }

        public List<TimeSlot> TimeSlots
        {
            get => timeSlots;
            set
            {
                if (Equals(TimeSlots, value))
                {
                    return;
                }

                // HaveTimeSlots is derived from this list, so it is notified together with it.
                this.timeSlots = value;
                this.RaisePropertyChanged("HaveTimeSlots");
                this.RaisePropertyChanged("TimeSlots");
            }
        }

        public TimeSlot CurrentTimeSlot
        {
            get => currentTimeSlot;
            set
            {
                // The equality guard skips notifications when the same slot is assigned again, so
                // the handler above runs only on real changes.
                if (Equals(this.currentTimeSlot, value))
                {
                    return;
                }

                this.currentTimeSlot = value;
                this.RaisePropertyChanged("TakeOutTime");
                this.RaisePropertyChanged("CurrentTimeSlot");
            }
        }

        public ICommand StartTransaction
        {
            get => startTransaction;
            protected set
            {
                if (Equals(this.startTransaction, value))
                {
                    return;
                }

                this.startTransaction = value;
                this.RaisePropertyChanged("StartTransaction");
            }
        }

      
        public string TakeOutTime
        {
            get
            {
                // Returns the placeholder "-" while slots are loading or before IsInitialized is
                // true, so the closed label is not shown before loading completes.
                if (IsLoading || !IsInitialized)
                {
                    return "-";
                }

                // A null slot means no slot had free capacity or none were returned, and it is
                // shown as a localized closed label.
                if (CurrentTimeSlot == null)
                {
                    return Session.GetLabel("TAKEAWAY_CLOSED");
                }

               
                return CurrentTimeSlot.FromTimeFormatted;

            }
        }

        public bool HaveTimeSlots
        {
            get
            {
                // Count is null when TimeSlots is null, and null > 0 evaluates to false, so a
                // missing list counts as having no slots.
                return TimeSlots?.Count > 0;
            }
        }
        #endregion

        #region Protected function

        /// <summary>
        /// A no-op hook that runs only after the slots have loaded without an exception; subclasses
        /// override it to react.
        /// </summary>
        protected virtual Task OnGetTimeSlots()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnTransactionStarted()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Public methods

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            if (navigationData is TakeAwaySession taSession)
            {
                TakeAwaySession = taSession;
            }
        }

        public override async Task InitializeAsync()
        {
            // Slots load before the base initialization, and TakeOutTime is raised afterward
            // because its value depends on IsLoading and IsInitialized.
            await this.DoGetTimeSlots();
            await base.InitializeAsync();
            this.RaisePropertyChanged("TakeOutTime");
        }
        #endregion

        #region Private function


        private async Task DoGetTimeSlots()
        {
            IsLoading = true;
            try
            {
                // Requires a TakeAwaySession with a Store, set by PrepareAsync; if it is missing,
                // the dereference throws and the catch below handles it.
                var responseService =
                    await this.StoreService.GetTimeSlots(TakeAwaySession.Store.StoreId, DateTime.Now);

                // Keeps only slots with remaining capacity. Slots 10 with UsedSlots 7 leaves 3 and
                // is kept, while Slots 10 with UsedSlots 10 leaves 0 and is dropped. A null
                // response or Value leaves TimeSlots null.
                TimeSlots =  responseService?.Value?.TimeslotList
                       .Where(t => ((t.Slots - t.UsedSlots) > 0)).ToList();

                CurrentTimeSlot = TimeSlots?.FirstOrDefault();

                // IsLoading is cleared before the hook runs, so TakeOutTime stops returning "-".
                IsLoading = false;
                this.RaisePropertyChanged("HaveTimeSlots");

                await OnGetTimeSlots();

               

            }
            catch (Exception ex)
            {
                // On error, IsLoading is reset so the view does not stay in the loading state, and
                // the OnGetTimeSlots hook is skipped.
                IsLoading = false;
                await OnShowError(ex);
            }

        }

        private async Task DoStartTransaction()
        {
            // Both guards return silently without touching IsLoading; the command's CanExecute
            // already blocks the null-slot case when it is invoked through the binding.
            if (this.TakeAwaySession?.Store == null)
            {
                return;
            }
            if (CurrentTimeSlot == null)
            {
                return;
            }
            IsLoading = true;
            try
            {
                // The current items are copied into a new list before Transaction is replaced
                // below, so the previous cart survives. When there are no items, OldCart is reset
                // to null so an older cart is not kept.
                if (TakeAwaySession.Transaction?.Items != null)
                {
                    this.TakeAwaySession.OldCart = new List<Item>(TakeAwaySession.Transaction.Items);
                }
                else
                {
                    this.TakeAwaySession.OldCart = null;
                }

                // The pickup time is today's midnight plus the slot's start offset; for example, a
                // FromTime of 12:30 yields 12:30 today.
                var createTransaction = await TakeAwayService.Create(this.TakeAwaySession.Store.StoreId, DateTime.Today + this.CurrentTimeSlot.FromTime);


                // The session is updated only after Create returns. If Create throws, Transaction
                // and TimeSlot keep their earlier values, while OldCart has already been replaced.
                TakeAwaySession.Transaction = createTransaction;
                TakeAwaySession.TimeSlot = CurrentTimeSlot;

                IsLoading = false;
                await OnTransactionStarted();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        /// <summary>
        /// The enable predicate for StartTransaction, re-evaluated through ChangeCanExecute
        /// whenever CurrentTimeSlot changes.
        /// </summary>
        private bool CanDoStartTransaction()
        {
            return CurrentTimeSlot != null;
        }
        #endregion
    }
}
