/*
 * Code-behind for the support page; its constructor only builds the XAML-defined content.
 */
using Galdadex.Mvvm.Account;

namespace Galdadex.Pages.Account
{
    public partial class SupportPage
    {
        public SupportPage()
        {
            InitializeComponent();
        }
    }
}
