using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
    /// <summary>
    /// Shown while the app starts; the view model decides where to go once loading ends. It shows
    /// no text, since the translations are not loaded yet.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : BasePage
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
