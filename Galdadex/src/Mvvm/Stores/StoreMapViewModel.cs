/*
 * Shows one store on a map and opens the device's maps app with driving directions to it.
 * PrepareAsync reads Item after the base PrepareAsync has run, then sets Position from the store's
 * coordinates for the view to bind to. The Navigate command runs DoNavigate, which builds a
 * location from the same coordinates and passes it to Xamarin.Essentials Map.OpenAsync.
 * ActionInProgress is the state shared between calls that stops launches from overlapping.
 */
using JalsaLio.Mvvm.Stores;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Galdadex.Mvvm.Stores
{
    /// <summary>
    /// Item, RaisePropertyChanged and OnShowError come from the base class chain.
    /// </summary>
    public class StoreMapViewModel : JalsaLio.Mvvm.Stores.StoreViewModel
    {
        #region Properties

        private bool _actionInProgress;
        public bool ActionInProgress
        {
            get => _actionInProgress;
            set
            {
                if (_actionInProgress == value)
                {
                    return;
                }
                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }

        public ICommand Navigate { get; }

        private Position _position;
        public Position Position
        {
            get => _position;
            // The setter is private, so Position is set only here. Assigning an equal position
            // raises no change notification.
            private set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                RaisePropertyChanged(nameof(Position));
            }
        }
        #endregion

        #region Constructor
        public StoreMapViewModel()
        {
            // Command runs the lambda as async void, so whoever executes Navigate does not wait
            // for the maps app to open.
            Navigate = new Command(async () =>
            {
                await DoNavigate();
            });
        }
        #endregion

        #region Public methods

        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);

            // Missing coordinates fall back to 0,0, putting the pin in the Gulf of Guinea instead
            // of failing.
            Position = new Position((double)this.Item.Latitude.GetValueOrDefault(), (double)this.Item.Longitude.GetValueOrDefault());
        }
        #endregion

        #region Commands

        private async Task DoNavigate()
        {
            // Prevents opening the maps app twice; the flag is cleared once OpenAsync finishes or
            // fails.
            if (ActionInProgress)
            {
                return;
            }
            ActionInProgress = true;

            // Uses the same 0,0 fallback as the map position, so directions to a store without
            // coordinates lead there.
            var location = new Location((double)this.Item.Latitude.GetValueOrDefault(), (double)this.Item.Longitude.GetValueOrDefault());
            // Name labels the destination in the maps app.
            var options = new MapLaunchOptions
            {
                NavigationMode = NavigationMode.Driving,
                Name = this.Item.Name
            };

            try
            {
                await Xamarin.Essentials.Map.OpenAsync(location, options);
            }
            catch (System.Exception e)
            {
                await OnShowError(e);
            }

            // This line runs after a successful launch and after a handled error, so a later tap
            // can launch again.
            ActionInProgress = false;
        }
        #endregion
    }
}
