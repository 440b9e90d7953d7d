/*
 * Forwards selection changes from two Syncfusion pickers to commands on the page's
 * AddReservationViewModel, and does nothing when the binding context is another type or the
 * command is null.
 */
using Galdadex.Components;
using Galdadex.Mvvm.Reservations;
using Syncfusion.SfPicker.XForms;

namespace Galdadex.Pages.Reservations
{
	public partial class AddReservationPage
	{
		public AddReservationPage()
		{
            InitializeComponent();
		}

        private void SfPicker_ReservationTimeChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(BindingContext is AddReservationViewModel addReservationViewModel))
            {
                return;
            }

            // The picker's event arguments are not passed on, so the command receives null as its
            // parameter.
            addReservationViewModel.ReservationTimeChanged?.Execute(null);
        }

        private void SfPicker_ReservationPersonsChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(BindingContext is AddReservationViewModel addReservationViewModel))
            {
                return;
            }

            addReservationViewModel.ReservationPersonsChanged?.Execute(null);
        }
    }
}
