/*
 * Xamarin.Forms page deriving from BasePage, with its layout built from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;




namespace Galdadex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordRecoveryConfirmPage : BasePage
    {
        public PasswordRecoveryConfirmPage()
        {
            // Builds the XAML-defined controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
