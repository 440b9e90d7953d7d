/*
 * Shows the document whose id is read from configuration, titled by a label, and overrides any id
 * taken from the navigation data.
 */
using System.Threading.Tasks;

namespace Galdadex.Mvvm
{
    public class LoyaltyViewModel : DocumentViewModel
    {
        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);
            ItemId = System.Guid.Parse(Session.GetConfigString("REGULATION_FILE_ID"));
            Title = Session.GetLabel("TAB_LOYALTY");
        }
    }
}
