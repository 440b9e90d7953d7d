/*
 * Supports the screen for a single store. Before running the base initialization, it asks the
 * content service for content rows whose StoreId matches the current Item and whose ContentType is
 * 3. It keeps the first matching row in Services and then calls the OnServicesLoaded hook so
 * subclasses can react. Load errors are reported through OnShowError instead of being thrown.
 */
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Content;
using JalsaLio.Services.Content.Entities;
using JalsaLio.Services.Store;
using JalsaLio.Services.Store.Entities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = Xamarin.Essentials.Location;

namespace JalsaLio.Mvvm.Stores
{
    public abstract class StoreViewModel : BaseShowViewModel<Store>
    {
        private Content _services;

        public StoreViewModel()
        {
            StoreService = Xamarin.Forms.DependencyService.Resolve<StoreService>();
            ContentService = Xamarin.Forms.DependencyService.Resolve<ContentService>();
        }

        public override async Task InitializeAsync()
        {
            // Services are loaded before the base initialization. LoadServices catches its own
            // exceptions, so a failed load does not stop base.InitializeAsync from running.
            await LoadServices();
            
            await base.InitializeAsync();
        }

        protected StoreService StoreService { get; }

        protected ContentService ContentService { get; }

        protected Content Services
        {
            get => _services;
            set 
            { 
                // Assigning the same or an equal value returns early, so no PropertyChanged is
                // raised.
                if (Equals(_services, value))
                    return;
                _services = value;
                RaisePropertyChanged();
            }
        }

        protected virtual Task OnServicesLoaded()
        {
            return Task.CompletedTask;
        }

        private async Task LoadServices()
        {
            try
            {
                IsLoading = true;

                // Both filter values are sent as strings. If Item is null, the StoreId filter
                // value is null.
                var result = await ContentService
                    .GetAll(new RequestOptions().FilterEqual("StoreId", Item?.StoreId.ToString()).FilterEqual("ContentType", 3.ToString()));
                // Only the first matching row is kept. No match, or a null Data, leaves Services
                // null.
                Services = result.Data?.FirstOrDefault();

                // IsLoading is cleared before the hook runs. If OnServicesLoaded throws, the catch
                // clears it again and reports the error.
                IsLoading = false;

                await OnServicesLoaded();
            }
            catch (System.Exception e)
            {
                IsLoading = false;
                
                await OnShowError(e);
            }
        }
    }
}
