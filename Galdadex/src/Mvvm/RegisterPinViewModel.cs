/*
 * Checks the registration PIN through the base class, then opens the registration form with the
 * email and removes the last back-stack entry. A resent PIN only shows a localized alert.
 */
using System;
using System.Threading.Tasks;
using JalsaLio;
using JalsaLio.Services.Customer.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class RegisterPinViewModel : JalsaLio.Mvvm.RegisterPinViewModel
    {
        protected override async Task OnPinChecked()
        {
            await base.OnPinChecked();
            await NavigationService.NavigateToAsync<RegisterViewModel>(Email);
            await NavigationService.RemoveLastFromBackStackAsync();
        }

        protected override async Task OnPinSent()
        {
            await AlertService.Show(
                JalsaLio.Services.AlertType.Ok,
                Session.GetLabel("PIN_SENT_MESSAGE"));
        }
    }
}
