/*
 * Maps view model types to pages by name and moves between them on the app's navigation stacks.
 * Navigation builds the page, calls PrepareAsync with the parameter, places the page, then calls
 * InitializeAsync. GetCurrentNavigationPage picks the stack to work on: a modal navigation page if
 * one is open, otherwise the current tab's navigation page, otherwise the root. Loading pages
 * become the root, main pages clear the history behind them, and modals get their own navigation
 * page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using Galdadex.Mvvm;
using Galdadex.Pages;
using Xamarin.Forms;

namespace Galdadex.Services
{
    public class NavigationService : INavigationService
    {
        public BaseViewModel PreviousPageViewModel
        {
            get
            {
                var navPage = Xamarin.Forms.Application.Current.MainPage as GenericNavigationPage;

                // Reads the page just below the top of the root navigation stack.
                var mainPage = navPage?.Navigation.NavigationStack[navPage.Navigation.NavigationStack.Count - 2];
                return mainPage?.BindingContext as BaseViewModel;
            }
        }

        public Task InitializeAsync()
        {
            return NavigateToAsync<LoadingViewModel>();
        }


        public Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), null);
        }

        public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter);
        }

        public Task ShowModalAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return InternalShowModalAsync(typeof(TViewModel), null);
        }

        public Task ShowModalAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel
        {
            return InternalShowModalAsync(typeof(TViewModel), parameter);
        }

        public async Task NavigateBackAsync()
        {
            var navigationPage = GetCurrentNavigationPage();

            if (navigationPage != null)
            {
                await navigationPage.PopAsync();
            }
        }

        public async Task NavigateBackToFirstAsync()
        {
            var navigationPage = GetCurrentNavigationPage();

            if (navigationPage != null)
            {
                // Removes pages below the top until only the root and the top remain, then pops to
                // the root. Example: [A,B,C,D] becomes [A,B,D], then [A,D], then [A].
                while (navigationPage.Navigation.NavigationStack.Count > 2)
                {
                    await RemoveLastFromBackStackAsync();
                }
                await navigationPage.PopAsync();
            }
        }

        public async Task CloseModalAsync()
        {
            var navigationPage = Xamarin.Forms.Application.Current.MainPage as NavigationPage;

            if (navigationPage != null && navigationPage.Navigation.ModalStack.Count > 0)
            {
                await navigationPage.Navigation.PopModalAsync();
            }
        }

		public Task RemoveLastFromBackStackAsync()
		{
		    var navigationPage = GetCurrentNavigationPage();
			// Removes the page just below the top; a missing navigation page makes this a no-op.
			navigationPage?.Navigation.RemovePage(navigationPage.Navigation.NavigationStack[navigationPage.Navigation.NavigationStack.Count - 2]);
		    return Task.FromResult(true);
		}

        public async Task RemoveBackStackAsync()
        {
            var navigationPage = GetCurrentNavigationPage();

            if (navigationPage != null)
            {
                await RemoveBackStackInternalAsync(navigationPage);
            }
        }

        public Task RemoveBackStackInternalAsync(Page navigationPage)
        {
            if (navigationPage != null)
            {
                var startIndex = 0;
                // A navigation page inside a tab keeps its first page, so clearing stops at that
                // tab's root.
                if (navigationPage.Parent is TabbedPage)
                {
                    startIndex = 1;
                }

                // Pages are gathered before removal because RemovePage shifts the stack indices.
                // The top page is never removed. Example: [A,B,C] leaves [C], or [A,C] under a
                // tab.
                var previousPages = new List<Page>();
                for (int i = startIndex; i < navigationPage.Navigation.NavigationStack.Count - 1; i++)
                {
                    previousPages.Add(navigationPage.Navigation.NavigationStack[i]);
                }
                foreach (var page in previousPages)
                {
                    navigationPage.Navigation.RemovePage(page);
                }
            }
            return Task.FromResult(true);
        }

        private async Task InternalShowModalAsync(Type viewModelType, object parameter)
        {
            var page = CreatePage(viewModelType, parameter);

            var viewModel = page.BindingContext as BaseViewModel;
            if(viewModel != null)
            {
                // Preparation runs before the page is shown, and initialization runs after.
                await viewModel.PrepareAsync(parameter);
            }

            var navPage = (NavigationPage)Xamarin.Forms.Application.Current.MainPage;

            if (navPage != null)
            {
                // Wrapping the modal in its own navigation page lets later pushes land inside the
                // modal, because GetCurrentNavigationPage prefers the top modal navigation page.
                await navPage.Navigation.PushModalAsync(new GenericNavigationPage(page));
            }

            if (viewModel != null)
            {
                await viewModel.InitializeAsync();
            }
        }

        private async Task InternalNavigateToAsync(Type viewModelType, object parameter)
        {
            Page page = CreatePage(viewModelType, parameter);

            var viewModel = page.BindingContext as BaseViewModel;
            if (viewModel != null)
            {
                await viewModel.PrepareAsync(parameter);
            }

            if (page is LoadingPage)
            {
                // The loading page replaces the whole root, discarding any existing stacks.
                Application.Current.MainPage = new GenericNavigationPage(page);
            }
            else if (page is MainPage)
            {
                if (Application.Current.MainPage is NavigationPage navPage)
                {
                    await navPage.PushAsync(page);
                    // After the push, every earlier page on the root stack is removed, so the main
                    // page becomes the only page.
                    await RemoveBackStackInternalAsync(navPage);
                }
            }
            else
            {
                var navigationPage = GetCurrentNavigationPage();

                if (navigationPage != null)
                {
                    await navigationPage.PushAsync(page);
                }
            }

            if (viewModel != null)
            {
                await viewModel.InitializeAsync();
            }
        }

        private NavigationPage GetCurrentNavigationPage()
        {
            if (Xamarin.Forms.Application.Current.MainPage is NavigationPage navigationPage)
            {
                // An open modal navigation page takes precedence over the root and any tabs.
                if (navigationPage.Navigation.ModalStack.LastOrDefault() is NavigationPage modalNavigationPage)
                {
                    return modalNavigationPage;
                }

                if (navigationPage.CurrentPage is TabbedPage tabbedPage)
                {
                    // Gives null when the selected tab is not a navigation page.
                    return tabbedPage.CurrentPage as NavigationPage;
                }

                return navigationPage;
            }

            // A root that is not a navigation page gives null, so callers do nothing.
            return null;
        }

        private Type GetPageTypeForViewModel(Type viewModelType)
        {
            // Example: Galdadex.Mvvm.MenuViewModel becomes Galdadex.Pages.MenuPage, looked up in the
            // view model's own assembly.
            var viewName = viewModelType.FullName.Replace(".Mvvm.", ".Pages.");
            var viewModelName = viewName.Replace("ViewModel", "Page");
            var viewAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
            // Type.GetType returns null when no such type exists, which CreatePage turns into an
            // exception.
            return Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", viewModelName, viewAssemblyName));
        }

        private Page CreatePage(Type viewModelType, object parameter)
        {
            Type pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null)
            {
                throw new Exception($"Cannot locate page type for {viewModelType}");
            }

            // The page needs a parameterless constructor. The parameter is not passed here, and
            // the view model used afterwards is whatever BindingContext the page sets for itself.
            return Activator.CreateInstance(pageType) as Page;
        }
    }
}
