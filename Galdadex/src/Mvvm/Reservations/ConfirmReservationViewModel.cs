/*
 * Customizes the confirmation flow. After a save, it opens the edit page for the new reservation
 * and removes the back stack. When the confirmation popup closes, it shows the booking survey for
 * the reservation's store.
 */
using JalsaLio.Mvvm.Base.Entities;
using JalsaLio.Services.Reservation.Entities;
using JalsaLio.Services.Survey.Entities;
using System.Threading.Tasks;
using Galdadex.Services;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Reservations
{
    public class ConfirmReservationViewModel : JalsaLio.Mvvm.Reservations.ConfirmReservationViewModel
    {
        protected override async Task OnSaved(Reservation reservation)
        {
            await NavigationService.NavigateToAsync<EditReservationViewModel>(new EditArgs<Reservation>(reservation));
            // Runs only after the edit page has been navigated to, so the removal applies to the
            // pages behind it.
            await NavigationService.RemoveBackStackAsync();
        }

        protected override async Task OnConfirmPopupClose(Reservation reservation)
        {
            var service = DependencyService.Resolve<SurveyManagedService>();
            // Reads reservation.Store.Name, so the reservation must arrive with its Store set.
            await service.Show(reservation.StoreId, Survey.MomentEnum.Booking, reservation.Store.Name);
        }
    }
}
