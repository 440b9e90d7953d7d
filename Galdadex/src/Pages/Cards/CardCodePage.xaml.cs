/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its build-time-compiled XAML
 * layout.
 */
using Galdadex.Utils;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Cards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardCodePage : BasePage
    {
        public CardCodePage()
        {
            // Creates the controls declared in XAML.
            InitializeComponent();
        }

    }
}
