/*
 * View model with no members beyond those BaseViewModel supplies.
 */
using JalsaLio.Mvvm.Base;

namespace Galdadex.Mvvm
{
    public class GuestMainViewModel : BaseViewModel
    {
        public GuestMainViewModel()
        {
        }
    }
}
