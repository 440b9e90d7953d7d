/*
 * Code-behind for a XAML page built on BasePage; its constructor only loads the page's markup.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

using JalsaLio.Mvvm;
using Galdadex.Components;
using Galdadex.Pages;

namespace Galdadex.Pages.Account
{
    public partial class ConventionPage : BasePage
    {
        public ConventionPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
