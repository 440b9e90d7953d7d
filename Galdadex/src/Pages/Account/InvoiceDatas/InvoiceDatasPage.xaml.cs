/*
 * Code-behind for a XAML page; its constructor just builds the markup-defined UI.
 */
using Galdadex.Mvvm.Account.InvoiceDatas;

namespace Galdadex.Pages.Account.InvoiceDatas
{
    public partial class InvoiceDatasPage
    {
        public InvoiceDatasPage()
        {
            InitializeComponent();
        }
    }
}
