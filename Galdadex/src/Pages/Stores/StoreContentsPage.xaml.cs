using Galdadex.Mvvm.Stores;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Stores
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreContentsPage : BasePage
    {
        public StoreContentsPage()
        {
            InitializeComponent();
        }
    }
}
