using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalsaLio.Extensions;
using FFImageLoading.Forms;

using Galdadex.Components;
using Galdadex.Mvvm;

namespace Galdadex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WelcomePage : BasePage
	{
		public WelcomePage()
		{
			InitializeComponent();
		}

		private sealed partial class TutorialStepTwoTemplate
		{
			internal object LoadDataTemplate()
			{
				var root = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0
				};

				var background = new CachedImage
				{
					Aspect = Aspect.AspectFill,
					Source = ImageSource.FromFile("tutorial_step_2.jpg")
				};
				RelativeLayout.SetWidthConstraint(background, Constraint.RelativeToParent(parent => parent.Width));
				RelativeLayout.SetHeightConstraint(background, Constraint.RelativeToParent(parent => parent.Height));
				root.Children.Add(background);

				// Pins the panel to the bottom of the image with a 40-unit margin above and below
				// and a fixed 210 height, so long text is clipped rather than growing the panel.
				var panel = new Grid
				{
					VerticalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 40),
					Padding = new Thickness(20, 30, 20, 0),
					HeightRequest = 210,
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				// Dynamic resources follow later changes to the app resource dictionary, unlike a
				// one-time lookup.
				panel.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentDarkGrayColor");
				panel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The title and points rows size to their content, and the message row takes
				// whatever is left of the 210 height.
				panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var title = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 17,
					Text = Localize("TUTORIAL_STEP_2_TITLE")
				};
				title.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
				title.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
				// The title has no row set, so it sits in row 0.
				panel.Children.Add(title);

				var pointsRow = new StackLayout
				{
					Margin = new Thickness(0, 10),
					Orientation = StackOrientation.Horizontal
				};
				Grid.SetRow(pointsRow, 1);

				var points = new Label
				{
					Margin = new Thickness(0),
					FontSize = 22,
					Text = Localize("TUTORIAL_STEP_2_POINTS")
				};
				points.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
				points.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
				pointsRow.Children.Add(points);

				// The coin follows the points text in the horizontal row at a fixed 20x20 size.
				pointsRow.Children.Add(new Image
				{
					WidthRequest = 20,
					HeightRequest = 20,
					Source = "coin_red.png"
				});
				panel.Children.Add(pointsRow);

				var message = new Label
				{
					Margin = new Thickness(0, 10, 0, 0),
					TextColor = Color.White,
					FontSize = 16,
					Text = Localize("TUTORIAL_STEP_2_MESSAGE")
				};
				Grid.SetRow(message, 2);
				message.SetDynamicResource(VisualElement.StyleProperty, "LabelStyle");
				panel.Children.Add(message);

				root.Children.Add(panel);
				return root;
			}

			static string Localize(string key)
			{
				// Uses the Translate markup extension from code by calling ProvideValue directly
				// with no service provider, so it returns the translated string for the key.
				return (string)((IMarkupExtension)new Translate { Value = key }).ProvideValue(null);
			}
		}
	}
}
