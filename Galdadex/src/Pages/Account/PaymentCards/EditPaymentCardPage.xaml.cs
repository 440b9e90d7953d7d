/*
 * Code-behind for a XAML-compiled page derived from BasePage; its constructor only builds the page
 * from its markup.
 */
using JalsaLio.Extensions;
using JalsaLio.Helpers;
using JalsaLio.Mvvm;
using JalsaLio.Services.PaymentCard.Entities;
using Syncfusion.XForms.Buttons;
using Galdadex.Converters;
using Galdadex.Mvvm.Account.PaymentCards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account.PaymentCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPaymentCardPage : BasePage
    {
        public EditPaymentCardPage()
        {
            // Builds the controls from the compiled XAML, so any code added here that uses named
            // controls must come after this call.
            InitializeComponent();
        }
    }
}
