/*
 * A login page whose constructor only builds the page's declared interface.
 */
using Syncfusion.XForms.Buttons;
using Galdadex.Components;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using JalsaLio.Extensions;
using Label = Xamarin.Forms.Label;
using Image = Xamarin.Forms.Image;

namespace Galdadex.Pages
{
    public partial class LoginPage : BasePage
    {
        public LoginPage()
        {
            // Creates the declared controls, so any code that touches them must come after this
            // call.
            InitializeComponent();
        }
    }
}
