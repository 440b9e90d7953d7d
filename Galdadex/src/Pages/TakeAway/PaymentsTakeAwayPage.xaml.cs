/*
 * Page class derived from BasePage whose constructor only builds its XAML-declared layout.
 */
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    public partial class PaymentsTakeAwayPage : BasePage
    {
        public PaymentsTakeAwayPage()
        {
            // Creates the XAML-declared elements; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
