using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    /// <summary>
    /// Shows the survey's web page; the view model follows the page loads.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPage : BasePage
    {
        public SurveyPage()
        {
            InitializeComponent();
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            (BindingContext as SurveyViewModel)?.OnNavigating(sender, e);
        }

        private void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            (BindingContext as SurveyViewModel)?.OnNavigated(sender, e);
        }
    }
}
