/*
 * Card endpoints for the signed-in customer, built on CrudService against the payment endpoint
 * with the entity path "customercard". Each method appends a suffix to that path and delegates to
 * the base GetList, Post, Put or Delete. Only the list call adds a brand filter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.PaymentCard.Entities;

namespace JalsaLio.Services.PaymentCard
{
    public class PaymentCardService : CrudService<CustomerCard>
    {
        protected override string Endpoint => Endpoints.PaymentService;

        protected override string Entity => "customercard";

        protected override bool FilterBrand => true;
        
        public async Task<PaginationResponse<List<CustomerCard>>> GetAllForCustomer(RequestOptions options)
        {
            // Null options are replaced so that the brand filter below has an object to attach to.
            if (options == null) options = new RequestOptions();
            if (FilterBrand)
            {
                // The filter is added to the caller's own RequestOptions instance, so a reused
                // instance keeps the brandId condition.
                options.FilterEqual("brandId", Options.BrandId.ToString());
            }
            return await GetList<CustomerCard>($"{Entity}/forCustomer", options);
        }

        public async Task<CustomerCard> CreateForCustomer(CustomerCardCreation data)
        {
            return await Post<CustomerCard>($"{Entity}/forCustomer", null, data);
        }
        
        public async Task<CustomerCard> SetDefaultForCustomer(Guid guid)
        {
            // The card id goes in the id argument of Put, and the body is null.
            return await Put<CustomerCard>($"{Entity}/setDefaultForCustomer", guid, null);
        }
        
        public async Task DeleteForCustomer(Guid guid)
        {
            await Delete($"{Entity}/forCustomer", guid);
        }
    }
}
