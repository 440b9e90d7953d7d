/*
 * Lists every culinary preference on one unpaged page and lets the customer save which ones apply
 * to them. GetItems loads the full list and ticks each item whose ID is among the customer's saved
 * preferences held by AccountService. The user then toggles IsSelected in the UI. The Save command
 * sends back only the ticked IDs, calls AccountService.Update, shows the saved message and finally
 * runs the OnSaved hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Account;
using JalsaLio.Services.CulinaryPreference;
using JalsaLio.Services.CulinaryPreference.Entities;
using JalsaLio.Services.Customer.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.CulinaryPreferences
{
    public abstract class CulinaryPreferencesViewModel : BaseListViewModel<CulinaryPreference>
    {
        private ICommand save;

        public CulinaryPreferencesViewModel()
        {
            CulinaryPreferenceService = DependencyService.Resolve<CulinaryPreferenceService>();
            AccountService = DependencyService.Resolve<AccountService>();
            Save = new Command(async () => await DoSave());
        }

        public ICommand Save
        {
            get => save;
            protected set
            {
                if (Equals(save, value))
                {
                    return;
                }

                save = value;
                RaisePropertyChanged();
            }
        }

        protected CulinaryPreferenceService CulinaryPreferenceService { get; }

        protected AccountService AccountService { get; }

        protected override bool WithPagination => false;

        protected override async Task<PaginationResponse<List<CulinaryPreference>>> GetItems(RequestOptions requestOptions)
        {
            var result = await CulinaryPreferenceService.GetAll(requestOptions);

            // Null when there is no customer or no preference list; every loaded item is then left
            // unselected.
            var selectedItemsIds = AccountService.Customer?.CustomerCulinaryPreferences?
                .Select(i => i.CulinaryPreferenceId).ToList();

            foreach (var item in result.Data)
            {
                // Example: saved IDs A and C with loaded items A, B, C give selected, unselected,
                // selected.
                item.IsSelected = selectedItemsIds?.Contains(item.CulinaryPreferenceId) ?? false;
            }

            return result;
        }

        /// <summary>
        /// Hook for subclasses, reached only after a successful save and after the saved message;
        /// the default does nothing.
        /// </summary>
        protected virtual Task OnSaved() => Task.CompletedTask;

        protected async Task DoSave()
        {
            IsLoading = true;

            try
            {
                // Only ticked items are sent, so clearing every tick sends an empty list.
                var items = Items.Where(i => i.IsSelected)
                    .Select(i => i.CulinaryPreferenceId).ToList();

                await CulinaryPreferenceService.SaveForCustomer(items);
                await AccountService.Update();

                // Loading is cleared before awaiting the message and hook, and again in the catch,
                // so the indicator is off on both paths.
                IsLoading = false;
                await OnShowSave();
                await OnSaved();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }
    }
}
