/*
 * Tapping a culinary preference flips its own IsSelected flag instead of calling the base handler,
 * and the returned task is already complete.
 */
using System.Threading.Tasks;
using JalsaLio.Services.CulinaryPreference.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account
{
    public class CulinaryPreferencesViewModel : JalsaLio.Mvvm.CulinaryPreferences.CulinaryPreferencesViewModel
    {
        protected override Task OnItemSelected(CulinaryPreference item)
        {
            item.IsSelected = !item.IsSelected;

            return Task.CompletedTask;
        }
    }
}
