using JalsaLio.Extensions;
using FFImageLoading.Forms;
using Syncfusion.XForms.Buttons;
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

        private DataTemplate CreateWelcomeTemplate()
        {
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
                // The button's binding context follows the page's BindingContext, so the command
                // binding below resolves against the page's model even inside the template.
                register.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                register.SetBinding(SfButton.CommandProperty, nameof(WelcomeViewModel.OpenRegistration));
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
                // The button is rotated 90 degrees about its centre, so its 280x44 frame is
                // offset: on a 400x800 parent it sits at x = 176, y = 638.
                layout.Children.Add(login,
                    xConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.8 - 144),
                    yConstraint: Constraint.RelativeToParent(parent => parent.Height - 162));

                return layout;
            });
        }

        private Style GetStyle(string key)
        {
            // Page resources win over application resources; a key missing from both throws from
            // the application dictionary lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            // If no application exists this returns null and the button keeps its default style.
            return (Style)Xamarin.Forms.Application.Current?.Resources[key];
        }

        private static string GetText(string key)
        {
            // ProvideValue is called with a null service provider, so Translate must not need one.
            return (string)((IMarkupExtension)new Translate { Value = key }).ProvideValue(null);
        }
    }
}
