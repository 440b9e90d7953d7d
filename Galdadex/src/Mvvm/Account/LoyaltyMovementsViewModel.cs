/*
 * Uses the shared loyalty movements view model as it is, adding no members.
 */
namespace Galdadex.Mvvm.Account
{
    public class LoyaltyMovementsViewModel : JalsaLio.Mvvm.LoyaltyMovementsViewModel
    {
    }
}
