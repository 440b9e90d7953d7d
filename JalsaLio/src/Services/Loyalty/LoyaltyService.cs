/*
 * Talks to the loyalty endpoint for the current customer. It reads the loyalty record, its
 * transactions and pages of movements, and posts receipt scans, business-agreement codes and
 * device registrations. Every request path starts with the entity name, and the current brand id
 * from Options goes into either the path or the query.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Loyalty.Entities;
using Xamarin.Forms;

namespace JalsaLio.Services.Loyalty
{
    public class LoyaltyService : CrudService<Entities.Loyalty>
    {
        protected override string Endpoint => Endpoints.LoyaltyService;
        protected override bool FilterBrand => false;
        protected override string Entity => "loyaltyCustomer";

        public async Task<Entities.Loyalty> GetForCustomer()
        {
            return await Get<Entities.Loyalty>($"{Entity}/forCustomer", Options.BrandId);
        }

        public async Task<LoyaltyTransaction> GetTransaction()
        {
            return await Get<LoyaltyTransaction>($"{Entity}/transactions", Options.BrandId);
        }

        public async Task<List<LoyaltyMovement>> GetMovements(int firstElement, int pageSize)
        {
            // The brand id and the paging values are put straight into the query string;
            // firstElement and pageSize are passed through exactly as given.
            return await Get<List<LoyaltyMovement>>($"{Entity}/movements?brandId={Options.BrandId}&firstElement={firstElement}&pageSize={pageSize}");
        }

        public async Task ReceiptScan(string code)
        {
            // The code is URL-encoded so that characters such as &, = or spaces cannot break the
            // query string.
            var encodedCode = System.Web.HttpUtility.UrlEncode(code);
            await Post($"{Entity}/receiptScan/{Options.BrandId}?code={encodedCode}");
        }

        public async Task AddBusinessAgreement(string code)
        {
            var encodedCode = System.Web.HttpUtility.UrlEncode(code);
            await Post($"{Entity}/addBusinessAgreement/{Options.BrandId}?code={encodedCode}");
        }

        public async Task RegisterDevice(string mobileId)
        {
            // This is the platform code sent in the path: 0 for iOS, 1 for Android, and -1 for any
            // other runtime platform.
            int mobileType = -1;
            if (Device.RuntimePlatform == Device.iOS)
            {
                mobileType = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                mobileType = 1;
            }

            await Post($"{Entity}/registerDevice/{Options.BrandId}/{mobileType}/{mobileId}");
        }

    }
}
