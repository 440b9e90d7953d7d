using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdadex.ViewModels.Payments;
using Galdadex.ViewModels;
using JalsaLio.Services.Services.Security.Entities;
using Galdadex.ViewModels.Venues;
using Galdadex.ViewModels.Orders;
using Galdadex.Pages.Venues;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.Order;
using JalsaLio.Services.Order.Enums;
using Galdadex.ViewModels.Scan;
using Galdadex.Helpers;

namespace Galdadex.Pages.Payments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckoutTransactionPage : BasePage
	{
		/// <summary>
		/// Each read builds a new DataTemplate, so two reads never compare equal by reference;
		/// every realized item gets its own empty StackLayout.
		/// </summary>
		internal DataTemplate TransactionItemTemplate => new DataTemplate(() => new StackLayout());
	}
}
