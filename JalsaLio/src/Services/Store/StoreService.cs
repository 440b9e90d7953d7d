/*
 * CRUD client for store entities on the core service endpoint with brand filtering on. It narrows
 * GetAll to enabled stores and adds read calls for a store's affluence, time slots and whether it
 * has services on a given date.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Store.Entities;
using JalsaLio.Services.StoreServices.Entities;
using Xamarin.Forms;

namespace JalsaLio.Services.Store
{
    public class StoreService : CrudService<Entities.Store>
    {
        protected override string Endpoint => Endpoints.CoreService;

        protected override string Entity => "store";

        protected override bool FilterBrand => true;

        public override async Task<PaginationResponse<System.Collections.Generic.List<Entities.Store>>> GetAll(RequestOptions options)
        {
            // Adds an Enabled equals True filter to the caller's options before the base query
            // runs, so disabled stores are not listed.
            options.FilterEqual("Enabled", "True");
            return await base.GetAll(options);
        }

        public async Task<Affluence> GetAffluence(Guid storeId, DateTime date)
        {
            // The "s" format writes the date as yyyy-MM-ddTHH:mm:ss with no time zone offset, so
            // the server receives the local clock value as given.
            return await this.Get<Affluence>(
                $"storeService/getAffluence?storeId={storeId}&date={date:s}");
        }

        public async Task<TimeSlotResponse> GetTimeSlots(Guid storeId, DateTime date)
        {
            return await this.Get<TimeSlotResponse>($"store/timeslots?storeId={storeId}&bookingDate={date:s}");
        }

        public async Task<HasServicesResponse> HasServices(Guid storeId, DateTime date)
        {
            return await this.Get<HasServicesResponse>(
                $"storeService/hasServices?storeId={storeId}&date={date:s}");
        }
    }
}
