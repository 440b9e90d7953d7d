/*
 * Binds the generic CRUD base to the payment service for customer invoice data, without brand
 * filtering. It adds list, create, update and delete calls on the customer-scoped forCustomer
 * route, plus a VAT number lookup.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.InvoiceData.Entities;

namespace JalsaLio.Services.InvoiceData
{
    public class InvoiceDataService : CrudService<CustomerInvoiceData>
    {
        protected override string Endpoint => Endpoints.PaymentService;
        protected override string Entity => "customerInvoiceData";
        protected override bool FilterBrand => false;

        public async Task<PaginationResponse<System.Collections.Generic.List<CustomerInvoiceData>>> GetAllForCustomer(RequestOptions options)
        {
            // A null options argument is replaced by a default RequestOptions before the list
            // call, unlike GroupService.GetAllForCustomer, which passes its options on as given.
            if (options == null)
                options = new RequestOptions();
            return await this.GetList<CustomerInvoiceData>($"{Entity}/forCustomer", options);
        }

        public async Task<CustomerInvoiceData> CreateForCustomer(CustomerInvoiceData data)
        {
            // Posts the entity as the body with no id or options, and returns the record the
            // service sends back.
            return await this.Post<CustomerInvoiceData>($"{Entity}/forCustomer", null, data);
        }

        public async Task<CustomerInvoiceData> UpdateForCustomer(Guid guid, CustomerInvoiceData data)
        {
            return await this.Put<CustomerInvoiceData>($"{Entity}/forCustomer", guid, data);
        }

        public async Task<Vat> CheckVat(string countryCode, string vat)
        {
            // The country code and number are interpolated into the query string as given, and no
            // options are sent.
            return await this.Get<Vat>($"checkVat?countryCode={countryCode}&vat={vat}", null);
        }

        public async Task DeleteForCustomer(Guid guid)
        {
            // Same forCustomer route as the update, with the id passed separately to the base
            // Delete.
            await this.Delete($"{Entity}/forCustomer", guid);
        }
    }
}
