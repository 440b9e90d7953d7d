/*
 * Page code-behind that builds its XAML-declared layout when constructed, extending BasePage.
 */
using JalsaLio.Mvvm.Base;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    public partial class PaymentsPage : BasePage
    {
        public PaymentsPage()
        {
            InitializeComponent();
        }
    }
}
