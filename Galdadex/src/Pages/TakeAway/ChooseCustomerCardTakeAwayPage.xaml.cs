/*
 * Code-behind for a XAML page on the shared BasePage, compiled at build time, with no logic of its
 * own.
 */
using Galdadex.Components;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BasePage = Galdadex.Pages.BasePage;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseCustomerCardTakeAwayPage : BasePage
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the page's XAML.
        /// </summary>
        public ChooseCustomerCardTakeAwayPage() => InitializeComponent();
    }
}
