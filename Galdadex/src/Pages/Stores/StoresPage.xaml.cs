/*
 * Page whose whole content comes from its XAML markup, loaded when it is constructed.
 */
using Galdadex.Components;

namespace Galdadex.Pages.Stores
{
    public partial class StoresPage : BasePage
    {
        public StoresPage()
        {
            InitializeComponent();
        }
    }
}
