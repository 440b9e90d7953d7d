/*
 * Code-behind for a store map page whose XAML is compiled at build time.
 */
using Galdadex.Mvvm.Stores;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Stores {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreMapPage : BasePage {
        public StoreMapPage() {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
