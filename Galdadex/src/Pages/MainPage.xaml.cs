/*
 * Builds the signed-in tab shell: each tab is a GenericNavigationPage around its own page, titled
 * from session labels, and the card tab appears only when the session reports HavePrepaid. Any
 * AccountViewModel found on a tab's root page gets its LogoutEvent wired to a handler. That
 * handler resets every tab, ends the authentication and SelviRel sessions and shows the guest view
 * modally. Selecting a tab initializes its view model the first time and refreshes it afterwards.
 * The back button first pops inside a tab, then returns to the first tab, and only then falls back
 * to default handling.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using JalsaLio.Common;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.SelviRel;
using Galdadex.Mvvm;
using Galdadex.Pages.Cards;
using Galdadex.Pages.Contents;
using Galdadex.Pages.Stores;

namespace Galdadex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : Xamarin.Forms.TabbedPage
    {
        public MainPage()
        {
            InitializeComponent();

            var session = DependencyService.Resolve<Session>();

            Children.Add(new GenericNavigationPage(new HomePage())
            {
                IconImageSource = "home.png",
                Title = session.GetLabel("TAB_HOME"),
            });

            Children.Add(new GenericNavigationPage(new StoresPage())
            {
                IconImageSource = "local.png",
                Title = session.GetLabel("TAB_LOCAL"),
            });

            Children.Add(new GenericNavigationPage(new ContentsPage())
            {
                IconImageSource = "news.png",
                Title = session.GetLabel("TAB_NEWS"),
            });

            // The card tab is added only when HavePrepaid equals true, so tab order is home,
            // local, news, card, user with it and home, local, news, user without it.
            if (session.HavePrepaid == true)
            {
                Children.Add(new GenericNavigationPage(new CardCodePage())
                {
                    IconImageSource = "card.png",
                    Title = session.GetLabel("TAB_CARD"),
                });
            }

            Children.Add(new GenericNavigationPage(new AccountPage())
            {
                IconImageSource = "user.png",
                Title = session.GetLabel("TAB_USER"),
            });

            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Runs after every tab is added, so the account tab can be found. The handler is
            // attached only if the root page's BindingContext is already an AccountViewModel at
            // this point.
            foreach (var child in InternalChildren)
            {
                if (child is NavigationPage navigationPage)
                {
                    if (navigationPage.RootPage.BindingContext is AccountViewModel vm)
                    {
                        vm.LogoutEvent += OnLogout;
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void OnLogout(object sender, EventArgs e)
        {
            var nav = DependencyService.Resolve<INavigationService>();
            var auth = DependencyService.Resolve<AuthenticationService>();
            var selviRel = DependencyService.Resolve<SelviRelService>();

            // Each tab with pages pushed above its root is selected first, then popped to its root
            // without animation.
            foreach (var child in this.InternalChildren)
            {
                if (child is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    CurrentPage = navigationPage;

                    await navigationPage.Navigation.PopToRootAsync(false);
                }
            }

            // After the stacks are cleared, the first tab is selected. Only then are the services
            // logged out and the guest modal shown.
            var otherPage = InternalChildren?.FirstOrDefault() as Page;
            if (otherPage != null)
            {
                CurrentPage = otherPage;
            }

            await auth.UserLogout();
            selviRel.Logout();
            await nav.ShowModalAsync<GuestMainViewModel>();
        }

        protected override async void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            // Takes the view model of the page on top of the selected tab's stack, or of the
            // selected page itself when it is not a NavigationPage.
            BaseViewModel viewModel = null;
            if (this.CurrentPage is NavigationPage navigationPage)
            {
                if (navigationPage.CurrentPage?.BindingContext is BaseViewModel navigationViewModel)
                {
                    viewModel = navigationViewModel;
                }
            }
            else if (this.CurrentPage?.BindingContext is BaseViewModel pageViewModel)
            {
                viewModel = pageViewModel;
            }

            // First visit: PrepareAsync with no parameter, then InitializeAsync. Later visits only
            // call RefreshAsync.
            if (viewModel != null && viewModel.IsInitialized == false)
            {
                await viewModel.PrepareAsync(null);
                await viewModel.InitializeAsync();
            }
            else if (viewModel != null)
            {
                await viewModel.RefreshAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // When the selected tab has pages pushed above its root, the default handling pops one
            // of them.
            if (this.CurrentPage is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                return base.OnBackButtonPressed();
            }

            var otherPage = this.InternalChildren?.FirstOrDefault() as Page;
            // From any other tab at its root, back switches to the first tab and reports the press
            // as handled. On the first tab at its root, default handling applies.
            if (otherPage != null && this.CurrentPage != otherPage)
            {
                CurrentPage = otherPage;
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
