/*
 * A Syncfusion popup layout whose content is declared in its XAML file, compiled at build time.
 */
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Galdadex.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPopup : SfPopupLayout
    {
        public LoadingPopup()
        {
            // Builds the XAML-declared elements; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
