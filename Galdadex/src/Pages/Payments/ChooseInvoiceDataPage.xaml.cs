/*
 * Page code-behind whose only code builds its XAML-declared interface at construction.
 */
using JalsaLio.Mvvm.Payments;
using JalsaLio.Services.InvoiceData.Entities;

namespace Galdadex.Pages.Payments
{
    public partial class ChooseInvoiceDataPage : BasePage
    {
        public ChooseInvoiceDataPage()
        {
            // Loads the page markup, so named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
