using JalsaLio.ConfigurationModel.Data;
using JalsaLio.DataContracts;
using JalsaLio.RestAPIControllers.AccountAPI;
using JalsaLio.RestAPIControllers.ConfigurationAPI.Interfaces;
using JalsaLio.RestAPIControllers.ConfigurationAPI.JsonData;
using JalsaLio.RestAPIControllers.GiftCard;
using GraphQlClientWrapper;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Galdadex.Events;
using Galdadex.Helpers;
using Galdadex.Interfaces;
using Galdadex.Models;
using Galdadex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account
{
    public partial class ProfilePage : BasePage
    {
        public ProfilePage()
        {
            // Builds the XAML layout; named elements stay null until this runs, so any constructor
            // code touching them must come after this call.
            InitializeComponent();
        }
    }
}
