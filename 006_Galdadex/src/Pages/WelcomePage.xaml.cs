using JalsaLio.Logging;
using Syncfusion.SfRotator.XForms;
using Galdadex.Components;
using Galdadex.Mvvm;
using Xamarin.Forms;

namespace Galdadex.Pages
{
    public partial class WelcomePage : BasePage
    {
        private BasePage BasePage;
        private SfRotator Rotator;

        public WelcomePage()
        {
            InitializeComponent();
        }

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

        /// <summary>
        /// Checks this page's resources before application-wide ones, so the page dictionary must
        /// be assigned before the template lookups.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
