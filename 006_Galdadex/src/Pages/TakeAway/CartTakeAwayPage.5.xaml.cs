using System.ComponentModel;
using JalsaLio.Services.Payment.Entities;
using Syncfusion.SfNumericUpDown.XForms;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartTakeAwayPage : BasePage
    {
        public override bool HaveSidebar => false;
        public override bool HaveHeader => false;
        public override bool HaveNavBar => false;

        /// <summary>
        /// Back navigation is blocked, so the burger menu's exit is the way out.
        /// </summary>
        public override bool StopGoBack => true;

        public CartTakeAwayPage()
        {
            InitializeComponent();
        }
        
        public override NavBarMenuType BurgerMenuHandler()
        {
            return NavBarMenuType.ExitOrder;
        }

        // Template for one line of an ordered item's details.
        private DataTemplate CreateItemDetailTemplate()
        {
            return new DataTemplate(() =>
            {
                object style = null;
                // The page's own resources are checked first; the application resources are
                // searched only when the page has no "LabelStyle", and if neither does the style
                // stays null.
                if (Resources?.TryGetValue("LabelStyle", out style) != true)
                    Application.Current?.Resources?.TryGetValue("LabelStyle", out style);

                // Size and colour set here override any the style sets, keeping details small and
                // light grey.
                var label = new Label
                {
                    Style = style as Style,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 13,
                    TextColor = Color.LightGray
                };
                label.SetBinding(Label.TextProperty, new Binding(nameof(ItemDetail.Description)));
                return label;
            });
        }
    }
}
