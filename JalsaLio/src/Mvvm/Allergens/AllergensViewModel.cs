/*
 * Lists all allergens without paging, marks those already on the signed-in customer's record as
 * selected, and lets the user save the current selection. Saving sends the selected ids and then
 * refreshes the account, so later loads see the new selection. After that it shows the saved alert
 * and finally calls the OnSaved hook, which subclasses may override.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Account;
using JalsaLio.Services.Allergens;
using JalsaLio.Services.Allergens.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Allergens
{
    public abstract class AllergensViewModel : BaseListViewModel<Allergen>
    {
        private ICommand save;

        public AllergensViewModel()
        {
            AllergenService = DependencyService.Resolve<AllergenService>();
            AccountService = DependencyService.Resolve<AccountService>();
            Save = new Command(async () => await DoSave());
        }

        public ICommand Save
        {
            get { return save; }
            protected set
            {
                if (Equals(save, value))
                    return;

                save = value;

                RaisePropertyChanged(nameof(Save));
            }
        }

        protected AllergenService AllergenService { get; }

        protected AccountService AccountService { get; }

        protected override bool WithPagination => false;

        protected override async Task<PaginationResponse<System.Collections.Generic.List<Allergen>>> GetItems(RequestOptions requestOptions)
        {
            var response = await AllergenService.GetAll(requestOptions);

            // When there is no customer or no allergen list, the ids are null and every allergen
            // comes out unselected.
            var selectedAllergenIds = AccountService.Customer?.CustomerAllergens?.Select(i => i.AllergenId).ToList();

            foreach (var allergen in response.Data)
            {
                allergen.IsSelected = selectedAllergenIds?.Contains(allergen.AllergenId) ?? false;
            }

            return response;
        }

        protected virtual Task OnSaved()
        {
            return Task.CompletedTask;
        }

        protected async Task DoSave()
        {
            IsLoading = true;

            try
            {
                // Only the IsSelected flags on the loaded Items decide which ids are saved.
                var allergenIds = Items.Where(i => i.IsSelected).Select(i => i.AllergenId).ToList();

                await AllergenService.SaveForCustomer(allergenIds);
                await AccountService.Update();

                // Cleared before the alert is awaited, so the loading state is already off while
                // the alert is shown.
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
