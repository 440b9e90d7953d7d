using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.SfNumericUpDown.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Galdadex.Converters;

namespace Galdadex.Theme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaldadexTheme : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for the shared theme dictionary; all brand colours, fonts and styles are
        /// declared in the paired XAML.
        /// </summary>
        public GaldadexTheme()
        {
            // Must run before any lookup, since keys like PrimaryColor exist only after the XAML
            // loads.
            InitializeComponent();
        }
    }
}
