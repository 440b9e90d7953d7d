using Galdadex.Mvvm.Stores;
using Galdadex.Dialogs.Stores;
using JalsaLio.Services.Store.Entities;
using JalsaLio.Services.Menu.Entities;
using Galdadex.Components;
using Galdadex.Converters;
using Galdadex.Pages.Menu;
using Galdadex.Pages.Basket;
using Galdadex.Mvvm.Basket;
using Galdadex.Services.Device;
using Galdadex.Pages.Account;
using Xamarin.Forms;

namespace Galdadex.Pages.Stores
{
    public partial class StorePage : BasePage
    {
        /// <summary>
        /// Page state comes from the view model wired through AutoWireViewModel in the markup, so
        /// the constructor holds no setup of its own.
        /// </summary>
        public StorePage()
        {
            // Must run first, since the bound layout from the markup does not exist until it
            // returns.
            InitializeComponent();
        }
    }
}
