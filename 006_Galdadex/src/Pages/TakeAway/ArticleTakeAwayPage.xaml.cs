using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    public partial class ArticleTakeAwayPage : BasePage
    {
        public ArticleTakeAwayPage()
        {
            // Builds the page's controls from its XAML markup; named elements are null before this
            // call.
            this.InitializeComponent();
        }
    }
}
