/*
 * Builds the store page's item templates in code instead of markup. Each builder creates fresh
 * controls and binds them by property name to whatever item becomes their binding context: a
 * document image, an opening-time name and description stack, and a bulleted store-info line.
 */
using JalsaLio.Services.Store.Entities;
using FFImageLoading.Forms;
using Galdadex.Converters;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Stores
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StorePage : BasePage
    {
        public StorePage()
        {
            // Loads the compiled XAML, which also fills the page's Resources that LoadDataTemplate
            // reads "LabelStyle" from.
            InitializeComponent();
        }

        private static DataTemplate CreateDocumentTemplate()
        {
            // The factory runs once per realised item, so each document gets its own CachedImage.
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill
                };
                // The converter turns the document's FileId into an image source and receives
                // "196" as a string parameter.
                image.SetBinding(
                    CachedImage.SourceProperty,
                    new Binding(
                        nameof(StoreDocument.FileId),
                        converter: new DocumentImageSourceScreenWidthConverter(),
                        converterParameter: "196"));
                return image;
            });
        }

		#region Xaml Loaded View Builders

		private object LoadDataTemplate()
		{
			// Reads the style from the page's own resource dictionary, unlike
			// LoadStoreInfoTemplate, which uses application-level resources.
			var nameLabel = new Label { Style = (Style)Resources["LabelStyle"], FontSize = 18, TextColor = Color.White };
			nameLabel.SetBinding(Label.TextProperty, nameof(StoreOpeningTime.Name));

			var descriptionLabel = new Label { Style = (Style)Resources["LabelStyle"], TextColor = Color.White, FontSize = 18 };
			descriptionLabel.SetBinding(Label.TextProperty, nameof(StoreOpeningTime.Description));

			return new StackLayout
								{
									Children =
									{
										nameLabel,
										descriptionLabel
									}
								};
		}

		#endregion

        object LoadStoreInfoTemplate()
        {
            Grid grid = new Grid {ColumnSpacing = 0};
            // The fixed 40-unit first column holds the bullet, and the star column gives the label
            // all remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = 40});
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = GridLength.Star});
            // With no column set, the border lands in column 0; a 10x10 size with corner radius 5
            // makes it a circle, pushed 6 units down from the top.
            grid.Children.Add(new SfBorder{
                Margin = new Thickness(0,6,0,0),
                WidthRequest = 10,
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                CornerRadius = new Thickness(5),
                BorderWidth = 0
            });
            
            Label label = new Label{
                Style = (Style)Application.Current.Resources["LabelStyle"],
                FontSize = 18,
                TextColor = Color.White
            };
            // Puts the text in the star column to the right of the bullet.
            Grid.SetColumn(label, 1);
            label.SetBinding(Label.TextProperty, nameof(StoreInfo.Name));
            grid.Children.Add(label);
            return grid;
        }
    }
}
