/*
 * Code-behind for a BasePage-derived page whose layout comes from XAML, compiled at build time
 * because of the XamlCompilation attribute.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.PaymentCard.Entities;
using Syncfusion.ListView.XForms;
using Galdadex.Converters;
using Galdadex.Mvvm.Account.PaymentCards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Account.PaymentCards
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentCardsPage: BasePage
    {
        public PaymentCardsPage()
        {
            // Loads the page's XAML markup; without this call the page would show no content.
            InitializeComponent();
        }
    }
}
