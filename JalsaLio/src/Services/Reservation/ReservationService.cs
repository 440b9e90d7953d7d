/*
 * Reservation endpoints for the signed-in customer, built on CrudService against the core endpoint
 * with the entity path "reservation". Listing, creating and cancelling each append a suffix to
 * that path and delegate to the base GetList, Post or Put. No brand filter is applied.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Reservation.Entities;

namespace JalsaLio.Services.Reservation
{
    public class ReservationService : CrudService<Entities.Reservation>
    {
        protected override string Endpoint => Endpoints.CoreService;

        protected override string Entity => "reservation";

        protected override bool FilterBrand => false;

        /// <summary>
        /// Options are passed through unchanged, including null, because FilterBrand is false and
        /// no filter is added here.
        /// </summary>
        public async Task<PaginationResponse<List<Entities.Reservation>>> GetAllForCustomer(RequestOptions options)
        {
            return await GetList<Entities.Reservation>($"{Entity}/forCustomer", options);
        }

        public async Task<Entities.Reservation> CreateForCustomer(Entities.Reservation data)
        {
            // Assigning ShouldSerialize overwrites any list the caller had set on data. The
            // caller's object keeps these seven property names after the call.
            data.ShouldSerialize = new List<string>
            {
                nameof(data.ReservationId),
                nameof(data.StoreId),
                nameof(data.StoreServiceId),
                nameof(data.CustomerId),
                nameof(data.ReservationDate),
                nameof(data.SeatsNumber),
                nameof(data.Note)
            };
            return await Post<Entities.Reservation>($"{Entity}/forCustomer", null, data);
        }

        public async Task<Entities.Reservation> CancelForCustomer(Guid reservationId)
        {
            // Unlike the card service's SetDefaultForCustomer, the id is embedded in the path, and
            // both the id argument and the body are null.
            return await Put<Entities.Reservation>($"{Entity}/cancelForCustomer/{reservationId}", null, null);
        }
    }
}
