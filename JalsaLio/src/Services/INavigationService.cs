/*
 * Lets callers navigate by naming the target view model type rather than a page; the overloads
 * with a parameter carry navigation data for the target.
 */
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;

namespace JalsaLio.Services
{
    /// <summary>
    /// Navigation between pages by their view models.
    /// </summary>
    public interface INavigationService
    {
        BaseViewModel PreviousPageViewModel { get; }

        /// <summary>
        /// App.OnStart awaits this once at startup, before any other navigation.
        /// </summary>
        Task InitializeAsync();

        Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel;

        Task ShowModalAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task ShowModalAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel;

        Task NavigateBackAsync();

        Task NavigateBackToFirstAsync();

        Task CloseModalAsync();

        Task RemoveLastFromBackStackAsync();

        Task RemoveBackStackAsync();
    }
}
