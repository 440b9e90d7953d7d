/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account.InvoiceDatas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceDataFormView : ContentView
    {
        public InvoiceDataFormView()
        {
            // Builds the XAML-defined children; named elements stay null until this returns.
            this.InitializeComponent();
        }
    }
}
