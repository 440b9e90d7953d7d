/*
 * Code-behind for a XAML page compiled at build time, adding no behaviour beyond loading its
 * markup.
 */
using JalsaLio.Services.Content.Entities;
using Galdadex.Converters;
using Galdadex.Mvvm.Contents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentsPage
    {
        public ContentsPage()
        {
            // Builds the XAML-defined view tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
