/*
 * Defines a BasePage page whose constructor only loads the layout declared in its XAML.
 */
using Syncfusion.SfPdfViewer.XForms;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    public partial class DocumentPage : BasePage
    {
        public DocumentPage()
        {
            InitializeComponent();
        }
    }
}
