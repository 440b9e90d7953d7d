/*
 * Code-behind for a Xamarin.Forms page whose constructor builds its XAML-declared layout.
 */
using JalsaLio.Extensions;
using Galdadex.Mvvm;
using Xamarin.Forms;

namespace Galdadex.Pages
{
    public partial class RegisterPinPage : BasePage
    {
        public RegisterPinPage()
        {
            InitializeComponent();
        }
    }
}
