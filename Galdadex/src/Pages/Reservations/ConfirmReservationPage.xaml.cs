/*
 * Code-behind for a page whose XAML is compiled at build time; constructing it only loads the
 * layout declared in markup.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using JalsaLio.Mvvm.Base;

namespace Galdadex.Pages.Reservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmReservationPage : BasePage
    {
        public ConfirmReservationPage()
        {
            // Builds the controls declared in the paired XAML; without this call none of them
            // exist on the page.
            InitializeComponent();
        }
    }
}
