using System.Linq.Expressions;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using Syncfusion.XForms.Buttons;
using Galdadex.Mvvm.Account;
using Galdadex.Mvvm.Customer;
using Galdadex.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : BasePage
    {
        /// <summary>
        /// Code-behind only builds the view; the profile fields and loading indicator come from the
        /// compiled XAML.
        /// </summary>
        public ProfilePage()
        {
            // Must run first, since it creates the XAML-declared controls and named fields.
            InitializeComponent();
        }
    }
}
