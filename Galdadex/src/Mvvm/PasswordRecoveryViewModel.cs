/*
 * Resumes a pending password reset on start: if the customer service returns a stored reset email,
 * it goes straight to the PIN step. A fresh recovery request also opens the PIN step with the
 * email.
 */
using System;
using System.Threading.Tasks;
using JalsaLio;
using JalsaLio.Services.Customer.Entities;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class PasswordRecoveryViewModel : JalsaLio.Mvvm.PasswordRecoveryViewModel
    {
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // Overwrites any Email set by the base initialization; a null or empty result keeps
            // the user on this page.
            Email = await CustomerService.GetTemporaryResetPasswordEmail();

            if (!string.IsNullOrEmpty(Email))
            {
                await NavigationService.NavigateToAsync<PasswordRecoveryPinViewModel>(Email);
            }
        }

        protected override async Task OnRecovered()
        {
            await base.OnRecovered();
            await NavigationService.NavigateToAsync<PasswordRecoveryPinViewModel>(Email);
        }
    }
}
