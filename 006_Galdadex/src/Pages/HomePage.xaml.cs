using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using Newtonsoft.Json;

namespace Galdadex.Pages
{
    public partial class HomePage : BasePage
    {
        /// <summary>
        /// Partial class; InitializeComponent is generated from the page's XAML markup.
        /// </summary>
        public HomePage ()
        {
            // Must run first so named XAML elements exist before use.
            InitializeComponent ();
        }
    }
}
