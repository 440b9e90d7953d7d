/*
 * Builds the card code page and, based on the DisableChillPocket game setting, shows either
 * customCtrl with chillTitle or customCtrlMicrosoft, never both.
 */
using JalsaLio.DataAccess;
using JalsaLio.Logic.Base;
using Galdadex.Mvvm.Cards;
using Galdadex.Mvvm.Customers;
using Galdadex.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Cards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardCodePage : BasePage
    {
        public CardCodePage ()
        {
            InitializeComponent();

            customCtrl.IsVisible = DataAccessHelper.GameSettings.DisableChillPocket ? false : true;
            chillTitle.IsVisible = DataAccessHelper.GameSettings.DisableChillPocket ? false : true;

            // This reads the customCtrl visibility set above, so it must stay after that
            // assignment.
            customCtrlMicrosoft.IsVisible = !customCtrl.IsVisible;

        }

    }
}
