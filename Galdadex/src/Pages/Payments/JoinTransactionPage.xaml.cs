/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinTransactionPage : BasePage
    {
        public JoinTransactionPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
