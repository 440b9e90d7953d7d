using Galdadex.DataBinding.TemplateSelectors;
using Galdadex.Mvvm;
using Galdadex.Renderers.Converters;
using Galdadex.Utils;
using Galdadex.Utils.Resources;
using JalsaLio.Services.Loyalty.Entities;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Border;
using Galdadex.Renderers;
using Galdadex.Utils.Extensions;
using Galdadex.Utils.Constants;
using Galdadex.Controls;
using Xamarin.Forms;
using Galdadex.Renderers.AccessibilityResources;

namespace Galdadex.Pages
{
    [Xamarin.Forms.Xaml.XamlFilePath("Pages/HomePage.xaml")]
    public partial class HomePage : BasePage
    {
    }
}
