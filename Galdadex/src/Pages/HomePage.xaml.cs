/*
 * Builds a home page whose content tile is assembled in code: a cached image filling a grid, with
 * a title label at the top and a subtitle at the bottom-right, all bound to the tile's binding
 * context. Styles and colours come from the page resources first, then the application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using Galdadex.Converters;

namespace Galdadex.Pages
{
    public partial class HomePage : BasePage
    {
        public HomePage ()
        {
            // Loads the page's XAML, including its Resources, which FindStaticResource reads
            // first.
            InitializeComponent ();
        }

		private View CreateContentItemView()
		{
			// No rows or columns are defined, so every child shares the one cell and later
			// children draw over earlier ones.
			var grid = new Grid();

			var image = new CachedImage
			{
				Aspect = Aspect.AspectFill
			};
			AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0d, 0d, 1d, 1d));
			// The file id is passed through the converter with the parameter "180" to produce the
			// image source.
			image.SetBinding(CachedImage.SourceProperty, new Binding("MainContentItem.Parameters.FileId", converter: new DocumentImageSourceScreenWidthConverter(), converterParameter: "180"));
			grid.Children.Add(image);

			var titleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(10d, 10d),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				BackgroundColor = (Color)FindStaticResource("TransparentDarkGrayColor"),
				Style = (Style)FindStaticResource("LabelBoldStyle"),
				FontSize = 20d,
				MaxLines = 3,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			// Binds to the same context as the image, lowercasing the title.
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: new LowerCaseStringConverter()));
			grid.Children.Add(titleLabel);

			// The grid ignores the AbsoluteLayout bounds below, so its own options put the subtitle
			// in the bottom-right corner.
			var subtitleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				VerticalTextAlignment = TextAlignment.Start,
				Style = (Style)FindStaticResource("LabelStyle"),
				MaxLines = 3,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			AbsoluteLayout.SetLayoutFlags(subtitleLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(subtitleLabel, new Rectangle(1d, 1d, 0.5, 0.5));
			subtitleLabel.SetBinding(Label.TextProperty, new Binding("Subtitle", converter: new LowerCaseStringConverter()));
			grid.Children.Add(subtitleLabel);

			return grid;
		}

		private object FindStaticResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return value;
			// The indexer throws if neither dictionary has the key.
			return Application.Current.Resources[key];
		}
    }
}
