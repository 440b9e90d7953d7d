using JalsaLio.Core;
using JalsaLio.Models.Stores;
using Galdadex.Commons;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Stores
{
    [XamlFilePath("Pages/Stores/StorePage.xaml")]
    public partial class StorePage : BasePage
    {
        /// <summary>
        /// Page must be created before its XAML-defined elements can be accessed.
        /// </summary>
        public StorePage()
        {
            // Loads the XAML layout; named elements are null before this call.
            InitializeComponent();
        }

    }
}
