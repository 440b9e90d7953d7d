/*
 * Forwards picker selection changes from the page to the bound take-away view model by running its
 * TimeSlotsChanged command with no parameter.
 */
using Syncfusion.SfPicker.XForms;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseTimeTakeAwayPage : BasePage
    {
        public ChooseTimeTakeAwayPage ()
        {
            InitializeComponent ();
        }

        private void SfPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing runs when the binding context is null or of another type, or when the
            // command is unset.
            if (BindingContext is ChooseTimeTakeAwayViewModel viewModel)
            {
                viewModel.TimeSlotsChanged?.Execute(null);
            }
        }
    }
}
