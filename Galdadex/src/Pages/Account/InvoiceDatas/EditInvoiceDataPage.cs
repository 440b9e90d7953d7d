/*
 * A BasePage subclass whose content comes entirely from its paired XAML markup.
 */
using JalsaLio.Extensions;
using JalsaLio.Mvvm.Base;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Galdadex.Pages.Account.InvoiceDatas
{
    public partial class EditInvoiceDataPage : BasePage
    {
        #region Constructors

        public EditInvoiceDataPage ()
        {
            // Builds the controls declared in the markup; without it the page stays empty.
            InitializeComponent();
        }

        #endregion
    }
}
