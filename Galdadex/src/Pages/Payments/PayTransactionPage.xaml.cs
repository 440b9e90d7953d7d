/*
 * XAML-backed page deriving from BasePage, with no logic beyond building its markup-declared
 * layout.
 */
using JalsaLio;
using JalsaLio.Mvvm.Payments;
using Syncfusion.XForms.Buttons;
using Galdadex.Components;
using Galdadex.Converters;
using Galdadex.Mvvm.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
	public partial class PayTransactionPage : BasePage
	{
		public PayTransactionPage ()
		{
			// Builds the controls declared in this page's XAML markup.
			InitializeComponent ();
		}
	}
}
