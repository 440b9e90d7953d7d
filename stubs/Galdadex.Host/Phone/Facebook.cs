// Stands in for the Facebook SDK behind JalsaLio.NativeServices.IFacebookService: it logs the app events it
// is given (kept in Events and written to the log, one line each).
using System;
using System.Collections.Generic;
using System.Globalization;
using JalsaLio.NativeServices;

namespace Galdadex.Host
{
    public sealed class Facebook : IFacebookService
    {
        public bool Started { get; private set; }
        public List<string> Events { get; } = new List<string>();

        public void Init() => Started = true;

        public void LogRegistration() => Log("registration");

        public void LogReservation(DateTime reservationDate, Guid storeId, int seats) =>
            Log($"reservation {reservationDate:yyyy-MM-dd HH:mm} store {storeId} seats {seats}");

        public void LogTablePlayment(Guid storeId, decimal amount, List<CartItem> items) => Log($"table payment store {storeId} {Items(amount, items)}");

        public void LogTakeAway(Guid storeId, decimal amount, List<CartItem> items) => Log($"take-away store {storeId} {Items(amount, items)}");

        static string Items(decimal amount, List<CartItem> items) =>
            amount.ToString("0.00", CultureInfo.InvariantCulture) + " for " + (items?.Count ?? 0) + " items";

        void Log(string text) { Events.Add(text); Console.Error.WriteLine("facebook: " + text); }
    }
}
