using JalsaLio.Services.Loyalty.DataContracts;
using FFImageLoading.Forms;
using Syncfusion.SfRotator.XForms;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    public partial class HomePage : BasePage
    {
    }
}
