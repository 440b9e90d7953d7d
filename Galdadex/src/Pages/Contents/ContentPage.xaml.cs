/*
 * Code-behind for a XAML page based on BasePage; the constructor builds its markup-defined UI.
 */
using JalsaLio.Services.Content.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentPage : BasePage
    {
        public ContentPage()
        {
            // Loads the XAML tree; named elements are null until this runs.
            InitializeComponent();
        }
   }
}
