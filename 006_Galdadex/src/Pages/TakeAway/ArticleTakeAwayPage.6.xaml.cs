using JalsaLio.Services.Article.Entities;
using Galdadex.Helper;
using Galdadex.HTTPs.Article;
using Galdadex.Models.Locator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleTakeAwayPage : BasePage
	{
		#region Classe
		/// <summary>
		/// Page markup is compiled at build time, so XAML errors fail the build, not page creation.
		/// </summary>
		public ArticleTakeAwayPage()
		{
			// Builds the controls declared in XAML; named elements are null until this call runs.
			InitializeComponent();
		}
		#endregion
	}
}
