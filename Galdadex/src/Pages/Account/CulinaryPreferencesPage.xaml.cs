/*
 * Code-behind for a XAML page whose markup is compiled at build time; its only logic is building
 * the page from that markup.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.CulinaryPreference.Entities;
using Syncfusion.ListView.XForms;
using Galdadex.Mvvm.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CulinaryPreferencesPage : BasePage
    {
        public CulinaryPreferencesPage()
        {
            // Builds the page from its XAML; elements named in the markup can be used only after
            // this call.
            InitializeComponent();
        }
    }
}
