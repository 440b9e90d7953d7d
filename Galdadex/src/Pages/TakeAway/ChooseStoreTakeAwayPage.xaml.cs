/*
 * Code-behind for a page derived from BasePage; its constructor only loads the XAML layout.
 */
using JalsaLio.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Syncfusion.XForms.Buttons;
using Galdadex.Components;
using Galdadex.Mvvm.TakeAway;

namespace Galdadex.Pages.TakeAway
{
    public partial class ChooseStoreTakeAwayPage : BasePage
    {
        public ChooseStoreTakeAwayPage()
        {
            // Builds the XAML-declared controls; named control fields stay null until this runs.
            InitializeComponent();
        }
    }
}
