/*
 * Main view model, holding nothing beyond its BaseViewModel base.
 */
using JalsaLio.Mvvm.Base;

namespace Galdadex.Mvvm
{
    public class MainViewModel : BaseViewModel
    {
        public MainViewModel()
        {
            
        }
    }
}
