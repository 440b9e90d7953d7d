/*
 * Shows the customer's card code and opens the loyalty movements page. ActionInProgress works as a
 * guard so that fast repeated taps push the page only once.
 */
using System.Windows.Input;
using JalsaLio.Mvvm.Customers;
using Galdadex.Mvvm.Account;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Cards
{
    public class CardCodeViewModel : CustomerViewModel
    {
        private bool _actionInProgress;

        public CardCodeViewModel()
        {
            OpenLoyaltyMovments = new Command(OpenLoyaltyMovmentsPage);
        }

        public bool ActionInProgress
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

        public ICommand OpenLoyaltyMovments { get; }

        private async void OpenLoyaltyMovmentsPage()
        {
            // While a navigation is running, further taps return at once.
            if (ActionInProgress)
            {
                return;
            }

            ActionInProgress = true;

            await NavigationService.NavigateToAsync<LoyaltyMovementsViewModel>();

            // The flag is cleared after the navigation task finishes, so the command works again
            // when the user comes back.
            ActionInProgress = false;
        }
    }
}
