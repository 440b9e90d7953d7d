/*
 * Hosts tabs with an Android bottom toolbar. Whenever the selected tab changes, it finds that
 * tab's view model and either prepares and initializes it or refreshes it. Back presses first pop
 * within a tab's stack, then return to the first tab, and at the first tab's root close the app on
 * Android.
 */
using JalsaLio.Mvvm.Base;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace Galdadex.Pages
{
    public partial class GuestMainPage : Xamarin.Forms.TabbedPage
    {
        readonly List<JalsaLio.Mvvm.Base.BaseViewModel> _initializedPages = new();
        public GuestMainPage()
        {
            InitializeComponent();
            (On<Xamarin.Forms.PlatformConfiguration.Android>()).SetToolbarPlacement(ToolbarPlacement.Bottom);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Hides the bar of any enclosing NavigationPage each time this page appears.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected async override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            BaseViewModel vm = null;
            // A tab wrapped in a NavigationPage has its view model on the page at the top of its
            // stack, not on the wrapper.
            if (CurrentPage is NavigationPage)
            {
                var nav = (NavigationPage)CurrentPage;
                if (nav.CurrentPage?.BindingContext is BaseViewModel)
                    vm = (BaseViewModel)nav.CurrentPage?.BindingContext;
            }
            else
            {
                if (CurrentPage?.BindingContext is BaseViewModel)
                    vm = (BaseViewModel)CurrentPage?.BindingContext;
            }

            if (vm != null)
            {
                // Unready view models get PrepareAsync with no parameter, then InitializeAsync;
                // ready ones are only refreshed.
                if (!vm.IsInitialized)
                {
                    await vm.PrepareAsync(null);
                    await vm.InitializeAsync();
                }
                else
                {
                    if (vm != null)
                        await vm.RefreshAsync();
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage is NavigationPage navPage && navPage.Navigation.NavigationStack.Count > 1)
                return base.OnBackButtonPressed();

            // Off the first tab, back switches to it and is consumed.
            var firstPage = InternalChildren?.FirstOrDefault() as Page;
            if (firstPage != null && CurrentPage != firstPage)
            {
                CurrentPage = firstPage;
                return true;
            }

            //close app only for Android
            if (Device.RuntimePlatform == Device.Android)
            {
                Process.GetCurrentProcess().CloseMainWindow();
                Process.GetCurrentProcess().Close();
                // Returning false lets the system handle back as well.
                return false;
            }

            // Elsewhere back is consumed, so on iOS pressing it at the home tab does nothing.
            return true;
        }
    }
}
