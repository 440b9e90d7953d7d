using System;
using System.Collections.Generic;

namespace JalsaLio.NativeServices
{
    /// <summary>
    /// The platform's Facebook SDK: app events for registrations, reservations and payments.
    /// </summary>
    public interface IFacebookService
    {
        void Init();

        void LogRegistration();

        void LogReservation(DateTime reservationDate, Guid storeId, int seats);

        void LogTablePlayment(Guid storeId, decimal amount, List<CartItem> items);

        void LogTakeAway(Guid storeId, decimal amount, List<CartItem> items);
    }
}
