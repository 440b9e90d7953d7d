/*
 * Sends a user-entered code to the loyalty service through the SendCode command and reports the
 * outcome. DoSendCode skips empty input, sets IsLoading around the request, shows an info alert
 * with a localized success label, then calls OnSendCode; any exception clears IsLoading and goes
 * to OnShowError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Document;
using JalsaLio.Services.Document.Entities;
using JalsaLio.Services.Loyalty;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
    public class ConventionViewModel : BaseViewModel
    {
        private string _code;
        private LoyaltyService _loyaltyService;

        public string Code
        {
            get => _code;
            set
            {
                // Ordinal comparison, so a change in letter case alone still counts as a new value
                // and raises the notification.
                if (string.Equals(_code, value, StringComparison.Ordinal)) return;
                _code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }

        public ICommand SendCode { get; }

        protected LoyaltyService LoyaltyService
        {
            get => _loyaltyService;
            set
            {
                if (Equals(_loyaltyService, value)) return;
                _loyaltyService = value;
                RaisePropertyChanged(nameof(LoyaltyService));
            }
        }

        protected Task OnSendCode()
        {
            return Task.CompletedTask;
        }

        public ConventionViewModel()
        {
            SendCode = new Command(async () => await DoSendCode());
            LoyaltyService = DependencyService.Resolve<LoyaltyService>();
        }

        private async Task DoSendCode()
        {
            // A null or empty code returns before IsLoading is set, so no request, alert or hook
            // runs.
            if (string.IsNullOrEmpty(Code)) return;
            IsLoading = true;

            try
            {
                await LoyaltyService.AddBusinessAgreement(Code);
                // IsLoading is cleared before the alert is awaited, so it is already false while
                // the success alert is up.
                IsLoading = false;
                await AlertService.Show(AlertType.Info, Session.GetLabel("CONVENTION_SUCCESS_MESSAGE"));
                await OnSendCode();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }
    }
}
