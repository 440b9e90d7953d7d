/*
 * Code-behind for a compiled-XAML page derived from BasePage; the constructor only builds the
 * markup.
 */
using Galdadex.Components.TakeAway;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalsaLio.Mvvm.TakeAway;
using JalsaLio.Services.Group.Entities;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogTakeAwayPage : BasePage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CatalogTakeAwayPage()
        {
            // Creates the XAML-declared controls, so any code using named elements must come after
            // this call.
            InitializeComponent();
        }
    }
}
