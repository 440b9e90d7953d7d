/*
 * Code-behind for a XAML page whose constructor here just loads its compiled markup.
 */
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Reservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseStoreReservationPage
    {
        public ChooseStoreReservationPage()
        {
            // Builds the page's XAML-defined elements, which must happen before any named element
            // is used.
            InitializeComponent();
        }
    }
}
