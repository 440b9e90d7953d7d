using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Theme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaldadexTheme : ResourceDictionary
    {
        /// <summary>
        /// Loads the resources declared in the paired XAML so they can be merged into the app.
        /// </summary>
        public GaldadexTheme()
        {
            InitializeComponent();
        }
    }
}
