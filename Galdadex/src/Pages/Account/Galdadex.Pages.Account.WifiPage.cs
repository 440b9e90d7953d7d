/*
 * Defines an account page whose constructor only initializes its components.
 */
namespace Galdadex.Pages.Account {
    public partial class WifiPage : BasePage {
        
        public WifiPage() {
            this.InitializeComponent();
        }
    }
}
