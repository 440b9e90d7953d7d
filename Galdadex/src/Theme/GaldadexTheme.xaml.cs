/*
 * Code-behind for a XAML resource dictionary that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Theme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaldadexTheme : ResourceDictionary
    {
        public GaldadexTheme()
        {
            // Loads the resources declared in XAML into this dictionary.
            this.InitializeComponent();
        }
    }
}
