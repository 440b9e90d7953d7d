/*
 * Code-behind for a page whose layout comes from compiled XAML; it adds no behaviour beyond
 * BasePage.
 */
using JalsaLio.Extensions;
using Galdadex.Mvvm.Account.InvoiceDatas;
using Galdadex.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdadex.Pages;
using Syncfusion.XForms.Buttons;

namespace Galdadex.Pages.Account.InvoiceDatas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddInvoiceDataPage : BasePage
    {
        public AddInvoiceDataPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
