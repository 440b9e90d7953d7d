/*
 * Take-away checkout page code-behind: loads its compiled XAML layout and binds it to a fresh
 * checkout view model.
 */
using Syncfusion.SfPopupLayout.XForms;
using Galdadex.Mvvm.Service.Popup;
using Galdadex.Mvvm.TakeAway;
using Galdadex.Pages.Controls;
using Galdadex.Pages.Popups;
using Galdadex.Properties.Localize;
using Galdadex.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class CheckoutTakeAwayPage : BasePage
    {
        public CheckoutTakeAwayPage()
        {
            InitializeComponent();
            
            // Each page instance gets its own view model, so checkout state is not shared between
            // pages.
            BindingContext = new CheckoutTakeAwayViewModel();


        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
