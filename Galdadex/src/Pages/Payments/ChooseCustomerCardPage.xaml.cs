/*
 * Code-behind for a BasePage page whose constructor only loads its XAML-defined controls.
 */
namespace Galdadex.Pages.Payments {
    
    public partial class ChooseCustomerCardPage : global::Galdadex.Pages.BasePage {
        
        public ChooseCustomerCardPage() {
            // Named controls from the XAML stay null until this call runs.
            InitializeComponent();
        }
    }
}
