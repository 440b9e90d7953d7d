/*
 * Builds the welcome screen entirely in code: a non-looping rotator whose items come from the view
 * model's Items property and whose slides are chosen by a template selector given three
 * DataTemplates. InitializeComponent stores those templates in the page's Resources before reading
 * them back through FindStaticResource, so that order must hold. Two nested classes build the two
 * tutorial slides from application-wide resources and Translate-resolved text. The third slide
 * comes from CreateWelcomeTemplate, whose register and login buttons take their commands from the
 * page's own BindingContext.
 */
using JalsaLio.Extensions;
using FFImageLoading.Forms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Buttons;
using Galdadex.Components;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : BasePage
    {
        /// <summary>
        /// Set to this page at the start of InitializeComponent.
        /// </summary>
        private BasePage BasePage;
        /// <summary>
        /// Kept as a field so the template selector and the grid both refer to the same rotator
        /// instance.
        /// </summary>
        private SfRotator Rotator;

        public WelcomePage()
        {
            // Builds the page's element tree in code, so everything that needs the templates or
            // resources runs from here.
            InitializeComponent();
        }

        /// <summary>
        /// The resource dictionary is filled before the first FindStaticResource call; moving that
        /// lookup earlier would skip the page's own dictionary and fall through to the application
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            BasePage = this;

            var tutorialStep1Template = new DataTemplate(CreateTutorialStep1View);
            var tutorialStep2Template = new DataTemplate(CreateTutorialStep2View);
            var tutorialLoginTemplate = new DataTemplate(CreateTutorialLoginView);

            Resources = new ResourceDictionary
            {
                { "TutorialStep1Template", tutorialStep1Template },
                { "TutorialStep2Template", tutorialStep2Template },
                { "TutorialLoginTemplate", tutorialLoginTemplate }
            };

            SetValue(AutoWireViewModelProperty, true);
            BackgroundColor = (Color)FindStaticResource("PageBackgroundColor");

            var titleStack = new StackLayout
            {
                Style = (Style)FindStaticResource("NavigationTitleStackStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleStack.Children.Add(new Image
            {
                Margin = new Thickness(0),
                Source = "galdadex.png",
                HeightRequest = 36,
                WidthRequest = 135,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            NavigationPage.SetTitleView(this, titleStack);

            Rotator = new SfRotator
            {
                EnableLooping = false,
                SelectedDotColor = Color.White,
                UnselectedDotColor = Color.Gray,
                DotsBorderColor = Color.Transparent
            };
            Rotator.SetBinding(SfRotator.ItemsSourceProperty, nameof(WelcomeViewModel.Items));
            Rotator.ItemTemplate = new TutorialDataTemplateSelector
            {
                TutorialStep1Template = (DataTemplate)FindStaticResource("TutorialStep1Template"),
                TutorialStep2Template = (DataTemplate)FindStaticResource("TutorialStep2Template"),
                TutorialLoginTemplate = (DataTemplate)FindStaticResource("TutorialLoginTemplate")
            };

            var grid = new Grid();
            grid.Children.Add(Rotator);
            Content = grid;
        }

        private object FindStaticResource(string key)
        {
            // Page-level entries are checked first, so a page key hides an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The ResourceDictionary indexer throws KeyNotFoundException when the key is missing
            // here as well.
            return Application.Current.Resources[key];
        }

        // The rotator's three slides: the two tutorial steps and the register/login slide.
        private object CreateTutorialStep1View() => new FirstStepTemplate().LoadDataTemplate();

        /// <summary>
        /// Called through the DataTemplate each time the rotator needs the second slide's view.
        /// </summary>
        private object CreateTutorialStep2View() => new TutorialStepTwoTemplate().LoadDataTemplate();

        /// <summary>
        /// Runs the welcome DataTemplate's factory once and returns the resulting RelativeLayout as
        /// this slide's content.
        /// </summary>
        private object CreateTutorialLoginView() => CreateWelcomeTemplate().CreateContent();

        private sealed class FirstStepTemplate
        {
            /// <summary>
            /// Returns a Grid with the full-bleed background image under a dark panel pinned to the
            /// bottom that holds the title and four starred messages.
            /// </summary>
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

                // Resources read through Resource<T> are copied once when the slide is built, so
                // later changes to those application resources do not reach this slide.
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
                // Rows 0 to 4 size to content: row 0 holds the title and rows 1 to 4 hold the
                // messages passed to AddStep below.
                for (int row = 0; row < 5; row++)
                {
                    steps.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                // The trailing star row takes whatever height is left of the 210 request once the
                // auto rows are measured.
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
                // With no row set, the title sits in row 0 and spans both the 22-wide star column
                // and the message column.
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
            /// Places a 12x12 star in column 0 and the translated message in column 1 of the given
            /// row; the row must already exist in the grid's definitions.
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

            private static T Resource<T>(string key)
            {
                // Throws if the key is absent, and the cast throws if the stored value is not a T.
                return (T)Application.Current.Resources[key];
            }

            private static string Localize(string key)
            {
                // Runs the Translate extension directly in code with no service provider and casts
                // its result to string.
                return (string)new Translate { Value = key }.ProvideValue(null);
            }
        }

		private sealed partial class TutorialStepTwoTemplate
		{
			/// <summary>
			/// Matches the first slide's layout, but uses a single column with a title row, a row
			/// of points text plus a coin image, and a message row.
			/// </summary>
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

				var panel = new Grid
				{
					VerticalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 40),
					Padding = new Thickness(20, 30, 20, 0),
					HeightRequest = 210,
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				// SetDynamicResource, unlike the first slide's direct lookups, keeps these
				// properties tracking later changes to the named application resources.
				panel.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentDarkGrayColor");
				panel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var title = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 17,
					Text = Localize("TUTORIAL_STEP_2_TITLE")
				};
				title.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
				title.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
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
				return (string)new Translate { Value = key }.ProvideValue(null);
			}
		}

        private DataTemplate CreateWelcomeTemplate()
        {
            // The factory runs each time the template's content is created, so every call yields
            // new buttons and a new background.
            return new DataTemplate(() =>
            {
                var layout = new RelativeLayout();

                var background = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    Source = "welcome.jpg"
                };
                layout.Children.Add(background,
                    widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                    heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

                var register = new SfButton
                {
                    WidthRequest = 200,
                    HeightRequest = 44,
                    FontSize = 22,
                    Style = GetStyle("ButtonLeftStyle"),
                    Text = GetText("WELCOME_REGISTER")
                };
                // Binding the button's context to the page's BindingContext makes the command
                // paths below resolve on the page's view model, not on the rotator item the slide
                // would otherwise inherit.
                register.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                register.SetBinding(SfButton.CommandProperty, nameof(WelcomeViewModel.OpenRegistration));
                // Only a y constraint is given, so x stays at the layout's default; y is 80
                // percent of the height, for example 640 when the layout is 800 tall.
                layout.Children.Add(register,
                    yConstraint: Constraint.RelativeToParent(parent => parent.Height * 0.8));

                var login = new SfButton
                {
                    WidthRequest = 280,
                    HeightRequest = 44,
                    Rotation = 90,
                    FontSize = 22,
                    Style = GetStyle("ButtonRightStyle"),
                    Text = GetText("WELCOME_LOGIN")
                };
                login.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                login.SetBinding(SfButton.CommandProperty, nameof(WelcomeViewModel.OpenLogin));
                // For an 800 by 400 layout the login button is placed at x = 400 × 0.8 − 144 = 176
                // and y = 800 − 162 = 638, before its 90-degree rotation is applied.
                layout.Children.Add(login,
                    xConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.8 - 144),
                    yConstraint: Constraint.RelativeToParent(parent => parent.Height - 162));

                return layout;
            });
        }

        private Style GetStyle(string key)
        {
            // Same page-then-application lookup order as FindStaticResource, but the
            // null-conditional yields a null style when there is no current Application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Xamarin.Forms.Application.Current?.Resources[key];
        }

        private static string GetText(string key)
        {
            // Same Translate call as the nested classes' Localize helpers, so the slides and the
            // buttons resolve their keys the same way.
            return (string)new Translate { Value = key }.ProvideValue(null);
        }
    }
}
