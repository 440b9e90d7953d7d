/*
 * Connects the profile page's controls to its view model from the constructor. Buttons and tap
 * containers get command bindings, the consent checkboxes and password fields get bindings to the
 * view model's item, and the profile and sex pickers get item and index bindings. The remaining
 * handlers open web pages in the system browser or ask the view model to log out.
 */
using System;
using JalsaLio.Helpers;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Customer.Entities;
using Galdadex.Helpers;
using Galdadex.Mvvm.Account;
using Galdadex.PaymentMethods.Vip.Webpage;
using Galdadex.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : BasePage
    {
        public ProfilePage()
        {
            // This must run before any Bind call, because the named controls are only created
            // here.
            InitializeComponent();

            confirmPassword.BindCommand(c => c.Update);
            confirmPassword.BindCommand(c => c.OpenInvoiceData);
            containerRegulation.BindCommand(c => c.OpenRegulation);
            containerPrivacyPolicy.BindCommand(c => c.OpenPrivacy);

            ccCheckBoxConsentAdvertising.BindIsChecked(c => c.Item.ConsentAdvertising);
            ccCheckBoxConsentTreatment.BindIsChecked(c => c.Item.ConsentTreatment);

            fNewPassword.BindText(c => c.Item.NewPassword);
            fRepeatNewPassword.BindText(c => c.Item.RepeatNewPassword);
            fOldPassword.BindText(c => c.Item.OldPassword);

            fSave.BindCommand(c => c.Save);

            PickerCustomer.BindItems(x => x.Profiles, 
                "c",      
                new Label{ Text = "{c}", FontFamily = Constants.BubbleBobbleFont },
                new Label { Text = "{c}", FontFamily = Constants.BubbleBobbleFont });
            PickerCustomer.BindSelectedIndex(x => x.SelectedIndex);
            // The lambda reads ViewModel when it runs, not when it is assigned, so the view model
            // only needs to be set by the time the user changes the selected profile.
            PickerCustomer.OnSelectedIndexChanged = () => ViewModel.UpdateProfile();

            pickerSex.BindItems(x => x.Genders,
                "c",
                new Label { Text = "{c}", FontFamily = Constants.BubbleBobbleFont },
                new Label { Text = "{c}", FontFamily = Constants.BubbleBobbleFont });

            pickerSex.BindSelectedIndex(x => x.SexIndex);
        }

        private async void OpenUrlPrivacy(object sender, EventArgs e)
        {
            // The page opens outside the app. Because the handler is async void, an exception from
            // OpenAsync is not passed back to the event's caller.
            await Xamarin.Essentials.Browser.OpenAsync("http://www.restaurant.example/proteccion-datos.php", Xamarin.Essentials.BrowserLaunchMode.External);
        }

        private async void OpenUrlGaldadex(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Browser.OpenAsync("http://www.restaurant.example/", Xamarin.Essentials.BrowserLaunchMode.External);
        }

        private async void OpenUrlExpired(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Browser.OpenAsync("http://www.restaurant.example/", Xamarin.Essentials.BrowserLaunchMode.External);
        }

        private async void ImageButton_OnClicked(object sender, EventArgs e)
        {
            // The event's sender does not wait for this handler, so logout can still be running
            // after the click returns.
            await ViewModel.LogoutAsync();
        }
    }
}
