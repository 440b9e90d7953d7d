/*
 * Customizes the Forms TabbedPage on Android with a bottom navigation bar. Tapping the selected
 * tab again pops its navigation stack to the root page. Selecting a tab colors its label red and
 * resets the previous label to white.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Google.Android.Material.BottomNavigation;
using Galdadex.Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRendererAttribute(typeof(TabbedPage), typeof(CustomTabbedPageRenderer))]
namespace Galdadex.Android.Renderers
{
    public partial class CustomTabbedPageRenderer : Xamarin.Forms.Platform.Android.AppCompat.TabbedPageRenderer, BottomNavigationView.IOnNavigationItemReselectedListener
    {
        TabbedPage _tabbedPage;
        BottomNavigationView _bottomNavigationView;
        IMenuItem _lastItemSelected;
        /// <summary>
        /// -1 means no tab has been colored yet, so the first selection has nothing to reset.
        /// </summary>
        int _lastItemId = -1;

        public CustomTabbedPageRenderer(Context context) : base(context)
        {
        }

        public async void OnNavigationItemReselected(IMenuItem item)
        {
            if (Element != null)
            {
                await Element.CurrentPage.Navigation.PopToRootAsync();
            }
        }

        private void BottomNavigationView_NavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            var bottombar = _bottomNavigationView.GetChildAt(0) as BottomNavigationMenuView;
            global::Android.Graphics.Color unSelcted = Color.White.ToAndroid();
            global::Android.Graphics.Color Selcted = Color.FromHex("#ef4135").ToAndroid();

            if (_lastItemId != -1)
            {
                // Item ids are used directly as child indexes of the menu view, so this relies on
                // each tab's id matching its position.
                SetTabItemTextColor(bottombar.GetChildAt(_lastItemId) as Google.Android.Material.BottomNavigation.BottomNavigationItemView, unSelcted);
            }
            SetTabItemTextColor(bottombar.GetChildAt(e.Item.ItemId) as Google.Android.Material.BottomNavigation.BottomNavigationItemView, Selcted);

            base.OnNavigationItemSelected(e.Item);
            // Recorded after the base call, so the next selection knows which label to reset.
            _lastItemId = e.Item.ItemId;
        }
    }
}
