/*
 * Constructs a Xamarin.Forms page whose constructor loads its XAML-defined layout.
 */
using JalsaLio.Extensions;
using Galdadex.Mvvm;
using Xamarin.Forms;

namespace Galdadex.Pages
{
    public partial class PasswordRecoveryPinPage : BasePage
    {
        public PasswordRecoveryPinPage()
        {
            // Named XAML controls stay null until this call builds them.
            InitializeComponent();
        }
    }
}
