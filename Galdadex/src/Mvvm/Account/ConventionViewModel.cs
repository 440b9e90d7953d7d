/*
 * Uses the shared convention view model as it is, adding no members.
 */
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account
{
    public class ConventionViewModel : JalsaLio.Mvvm.ConventionViewModel
    {
    }
}
