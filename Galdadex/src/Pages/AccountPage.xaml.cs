/*
 * A Xamarin.Forms page, derived from BasePage, whose constructor builds its layout from XAML.
 */
using JalsaLio.Extensions;
using Galdadex.Mvvm;
using Galdadex.Mvvm.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace Galdadex.Pages
{
    public partial class AccountPage : BasePage
    {
        public AccountPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
