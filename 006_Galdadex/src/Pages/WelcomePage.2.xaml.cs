using JalsaLio.Extensions;
using FFImageLoading.Forms;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    public partial class WelcomePage : BasePage
    {
        public WelcomePage()
        {
            InitializeComponent();
        }

        private sealed class FirstStepTemplate
        {
            internal object LoadDataTemplate()
            {
                var layout = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };

                var background = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    Source = "tutorial_step_1.jpg"
                };
                RelativeLayout.SetWidthConstraint(background, Constraint.RelativeToParent(parent => parent.Width));
                RelativeLayout.SetHeightConstraint(background, Constraint.RelativeToParent(parent => parent.Height));
                layout.Children.Add(background);

                // End-aligned with a 40 vertical margin, the panel sits near the bottom over the
                // photo.
                var steps = new Grid
                {
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 40),
                    Padding = new Thickness(20, 30, 20, 0),
                    HeightRequest = 210,
                    RowSpacing = 8,
                    ColumnSpacing = 0,
                    BackgroundColor = Resource<Color>("TransparentDarkGrayColor")
                };
                steps.ColumnDefinitions.Add(new ColumnDefinition { Width = 22 });
                steps.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Rows 0 to 4 are sized to content: row 0 holds the title and rows 1 to 4 the tips
                // added below.
                for (int row = 0; row < 5; row++)
                {
                    steps.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                // The last row takes whatever is left of the 210 request, so the auto-sized title
                // and tips stay packed at the top.
                steps.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var title = new Label
                {
                    Margin = new Thickness(0, 0, 0, 20),
                    Style = Resource<Style>("LabelBoldStyle"),
                    TextColor = Resource<Color>("PrimaryColor"),
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 17,
                    Text = Localize("TUTORIAL_STEP_1_TITLE")
                };
                // The title spans both columns, so it starts at the left edge instead of sitting
                // in the star column.
                Grid.SetColumnSpan(title, 2);
                steps.Children.Add(title);

                AddStep(steps, 1, "TUTORIAL_STEP_1_MESSAGE_1");
                AddStep(steps, 2, "TUTORIAL_STEP_1_MESSAGE_2");
                AddStep(steps, 3, "TUTORIAL_STEP_1_MESSAGE_3");
                AddStep(steps, 4, "TUTORIAL_STEP_1_MESSAGE_4");

                layout.Children.Add(steps);
                return layout;
            }

            /// <summary>
            /// The row must be 1 to 4, since row 0 holds the title. Each tip fills one row: a star
            /// in the 22-wide column and the text in the star-sized column.
            /// </summary>
            private static void AddStep(Grid steps, int row, string messageKey)
            {
                var star = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 5, 0, 0),
                    WidthRequest = 12,
                    HeightRequest = 12,
                    Source = "star.png"
                };
                Grid.SetRow(star, row);
                steps.Children.Add(star);

                var message = new Label
                {
                    Style = Resource<Style>("LabelStyle"),
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 16,
                    Text = Localize(messageKey)
                };
                Grid.SetRow(message, row);
                Grid.SetColumn(message, 1);
                steps.Children.Add(message);
            }

            /// <summary>
            /// A missing key throws from the dictionary indexer. A value of another type fails the
            /// cast.
            /// </summary>
            private static T Resource<T>(string key)
            {
                return (T)Application.Current.Resources[key];
            }

            private static string Localize(string key)
            {
                // Null is passed as the service provider, so this only works while Translate's
                // ProvideValue does not use it.
                return (string)((IMarkupExtension)new Translate { Value = key }).ProvideValue(null);
            }
        }
    }
}
