/*
 * Adds a TimeSlotsExpanded flag and a TimeSlotsChanged command to the base time picker. After the
 * base has handled the start of a take-away transaction, it continues to the catalog with the same
 * TakeAwaySession.
 */
using JalsaLio.Mvvm.TakeAway;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdadex.Mvvm.TakeAway
{
    public class ChooseTimeTakeAwayViewModel : JalsaLio.Mvvm.TakeAway.ChooseTimeTakeAwayViewModel
    {
        #region Properties

        private bool _timeSlotsExpanded;
        public bool TimeSlotsExpanded
        {
            get => _timeSlotsExpanded;
            set
            {
                if (_timeSlotsExpanded == value)
                {
                    return;
                }
                _timeSlotsExpanded = value;
                RaisePropertyChanged(nameof(TimeSlotsExpanded));
            }
        }


        public ICommand TimeSlotsChanged { get; }

        #endregion

        #region Constructor
        public ChooseTimeTakeAwayViewModel()
        {
            TimeSlotsChanged = new Command(() =>
            {
                DoTimeSlotsChanged();
            });
        }
        #endregion

        #region Protected methods

        protected override async Task OnTransactionStarted()
        {
            // Base handling runs before the catalog page is opened with the current session.
            await base.OnTransactionStarted();

            await NavigationService.NavigateToAsync<CatalogTakeAwayViewModel>(TakeAwaySession);
        }
        #endregion

        #region Commands
        /// <summary>
        /// Only collapses: when the time slots change, an expanded list is closed and a collapsed
        /// list stays collapsed.
        /// </summary>
        private void DoTimeSlotsChanged()
        {
            if (TimeSlotsExpanded)
            {
                TimeSlotsExpanded = false;
            }
        }
        #endregion
    }
}
