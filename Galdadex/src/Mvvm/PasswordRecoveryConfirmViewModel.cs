/*
 * After the base recovery step completes, shows a localized confirmation alert and then returns
 * navigation to the first page of the stack.
 */
using System;
using System.Threading.Tasks;
using JalsaLio;
using JalsaLio.Services.Customer.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class PasswordRecoveryConfirmViewModel : JalsaLio.Mvvm.PasswordRecoveryConfirmViewModel
    {
        protected override async Task OnRecovered()
        {
            await base.OnRecovered();

            await AlertService.Show(
                JalsaLio.Services.AlertType.Ok,
                Session.GetLabel("PASSWORD_RECOVERY_CONFIRM_MESSAGE"));

            // Runs only after the awaited alert call has completed, so navigation follows the
            // message.
            await NavigationService.NavigateBackToFirstAsync();
        }
    }
}
