/*
 * Loads the current customer's reservations for a paginated list screen, with the latest
 * reservation date first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Reservation.Entities;
using Microsoft.Extensions.Logging;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Reservations
{
    public abstract class ReservationsViewModel : BaseListViewModel<Services.Reservation.Entities.Reservation>
    {
        #region Services properties
        protected ReservationService ReservationService { get; }
        #endregion

        public ReservationsViewModel()
        {
            ReservationService = DependencyService.Resolve<ReservationService>();
        }

        protected override async Task<PaginationResponse<List<Services.Reservation.Entities.Reservation>>> GetItems(RequestOptions requestOptions)
        {
            // The sort is set on the caller's options before every fetch, so each page request is
            // ordered by ReservationDate descending.
            requestOptions.Sort(nameof(Services.Reservation.Entities.Reservation.ReservationDate), RequestOptions.SortEnum.Descending);

            // The options go through IncludeChild before they are sent to the service.
            return await ReservationService.GetAllForCustomer(requestOptions.IncludeChild());
        }
    }
}
