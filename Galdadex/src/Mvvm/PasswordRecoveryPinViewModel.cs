/*
 * Reuses the registration PIN flow for password recovery. Once the base check passes, it opens the
 * confirm step with the email and removes the last back-stack entry. A sent PIN shows a localized
 * alert.
 */
using System;
using System.Threading.Tasks;
using JalsaLio;
using JalsaLio.Services.Customer.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class PasswordRecoveryPinViewModel : JalsaLio.Mvvm.RegisterPinViewModel
    {
        protected override async Task OnPinChecked()
        {
            await base.OnPinChecked();
            await NavigationService.NavigateToAsync<PasswordRecoveryConfirmViewModel>(Email);
            await NavigationService.RemoveLastFromBackStackAsync();
        }

        protected override async Task OnPinSent()
        {
            // Replaces the base reaction entirely, because base.OnPinSent is never called.
            await AlertService.Show(
                JalsaLio.Services.AlertType.Ok,
                Session.GetLabel("PIN_SENT_MESSAGE"));
        }
    }
}
