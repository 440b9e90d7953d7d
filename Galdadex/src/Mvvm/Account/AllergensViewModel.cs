/*
 * Tapping an allergen flips its own IsSelected flag instead of calling the base handler, and the
 * returned task is already complete.
 */
using System.Threading.Tasks;
using JalsaLio.Services.Allergens.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account
{
    public class AllergensViewModel : JalsaLio.Mvvm.Allergens.AllergensViewModel
    {
        protected override Task OnItemSelected(Allergen item)
        {
            item.IsSelected = !item.IsSelected;

            return Task.CompletedTask;
        }
    }
}
