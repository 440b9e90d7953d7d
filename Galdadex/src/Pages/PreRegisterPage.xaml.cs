/*
 * Code-behind for a compiled XAML page derived from BasePage, adding no logic of its own.
 */
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreRegisterPage : BasePage
    {
        public PreRegisterPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
