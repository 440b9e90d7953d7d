/*
 * Mirrors the recovery entry page for registration. A stored temporary registration email sends
 * the user straight to PIN entry, and a completed pre-registration does the same with the entered
 * Email.
 */
using System;
using System.Threading.Tasks;
using JalsaLio;
using JalsaLio.Services.Customer.Entities;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class PreRegisterViewModel : JalsaLio.Mvvm.PreRegisterViewModel
    {
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // Null or empty means no registration is in progress, so the page stays for a new
            // entry.
            Email = await CustomerService.GetTemporaryRegistrationEmail();

            if (!string.IsNullOrEmpty(Email))
            {
                await NavigationService.NavigateToAsync<RegisterPinViewModel>(Email);
            }
        }

        protected override async Task OnPreRegistered()
        {
            await base.OnPreRegistered();
            await NavigationService.NavigateToAsync<RegisterPinViewModel>(Email);
        }
    }
}
