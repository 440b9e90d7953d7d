/*
 * Shows the confirmation of a paid take-away order for the TakeAwaySession passed in the
 * navigation data. After initialization it waits four seconds and then shows a take-away survey
 * for the order's store through SurveyManagedService, without holding up InitializeAsync. PhoneTap
 * opens the dialer with the store's phone number, and ActionInProgress makes overlapping taps
 * return early.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.TakeAway.Entities;
using JalsaLio.Services.Survey.Entities;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdadex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdadex.Mvvm.TakeAway
{
    public class ConfirmTakeAwayViewModel : BaseViewModel
    {
        #region Private properties

        private TakeAwaySession _takeAwaySession;
        #endregion

        #region Properties

        public TakeAwaySession TakeAwaySession
        {
            get => _takeAwaySession;
            private set
            {
                if (Equals(_takeAwaySession, value))
                {
                    return;
                }
                _takeAwaySession = value;
                RaisePropertyChanged(nameof(TakeAwaySession));
            }
        }
        #endregion

        #region Commands

        public ICommand PhoneTap { get; }
        #endregion

        #region Properties

        private bool _actionInProgress;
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
        #endregion

        #region Constructor
        public ConfirmTakeAwayViewModel()
        {
            PhoneTap = new Command(DoPhoneTap);
        }
        #endregion

        #region Public methods

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Only a TakeAwaySession is accepted; AskSurvey and DoPhoneTap both read the store
            // from it.
            if (navigationData is TakeAwaySession session)
            {
                TakeAwaySession = session;
            }
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Not awaited, so InitializeAsync completes immediately while the survey waits in the
            // background.
            AskSurvey();
        }
        #endregion

        #region Commands

        private async void AskSurvey()
        {
            // Waits 4000 ms before resolving the survey service, so the survey appears four
            // seconds after the page initializes.
            await Task.Delay(4000);
            var surveyService = DependencyService.Resolve<SurveyManagedService>();
            await surveyService.Show(this.TakeAwaySession.Store.StoreId, Survey.MomentEnum.TakeAway, this.TakeAwaySession.Store.Name);
        }

        private async void DoPhoneTap()
        {
            if (ActionInProgress)
            {
                return;
            }
            ActionInProgress = true;
            try
            {
                // An error from opening the dialer is shown, and ActionInProgress is reset
                // afterwards in both cases.
                PhoneDialer.Open(TakeAwaySession.Store.Phone);
            }
            catch (System.Exception ex)
            {
                await OnShowError(ex);
            }
            ActionInProgress = false;
        }
        #endregion
    }
}
