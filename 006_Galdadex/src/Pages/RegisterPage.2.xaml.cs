using JalsaLio;
using Galdadex.Components;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : BasePage
    {
    }
}
