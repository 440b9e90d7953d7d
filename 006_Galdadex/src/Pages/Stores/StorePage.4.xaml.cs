using JalsaLio.Services.Store.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Stores
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StorePage
	{
		#region Xaml Loaded View Builders

		/// <summary>
		/// Builds one list row per opening-time entry; the returned object serves as a
		/// DataTemplate's content factory, so a new layout is created for every item.
		/// </summary>
		private object LoadDataTemplate()
		{
			// Resources must contain a Style keyed "LabelStyle", otherwise the lookup throws.
			var nameLabel = new Label { Style = (Style)Resources["LabelStyle"], FontSize = 18, TextColor = Color.White };
			// Binding uses the item's BindingContext, so the row's data must be a
			// StoreOpeningTime.
			nameLabel.SetBinding(Label.TextProperty, nameof(StoreOpeningTime.Name));

			var descriptionLabel = new Label { Style = (Style)Resources["LabelStyle"], TextColor = Color.White, FontSize = 18 };
			descriptionLabel.SetBinding(Label.TextProperty, nameof(StoreOpeningTime.Description));

			var mainStack = new StackLayout
								{
									Children =
									{
										nameLabel,
										descriptionLabel
									}
								};

			return mainStack;
		}

		#endregion

	}
}
