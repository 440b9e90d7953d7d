using Syncfusion.SfRotator.XForms;
using System.Runtime.CompilerServices;
using Galdadex.Interface.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    [XamlFilePath ( "Pages/WelcomePage.xaml" )]
    public partial class WelcomePage : BasePage
    {
    }
}
