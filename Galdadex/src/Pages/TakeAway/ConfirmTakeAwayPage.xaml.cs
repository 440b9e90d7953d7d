/*
 * Xamarin.Forms page built on BasePage whose constructor only builds the controls declared in its
 * compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmTakeAwayPage : BasePage
    {
        public ConfirmTakeAwayPage()
        {
            InitializeComponent();
        }
    }
}
