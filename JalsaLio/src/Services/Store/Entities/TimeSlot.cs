/*
 * Plain time-slot data without change notifications.
 */
using System;

namespace JalsaLio.Services.Store.Entities
{
    public class TimeSlot
    {
        public TimeSpan FromTime { get; set; }

        public TimeSpan ToTime { get; set; }

        public decimal Slots { get; set; }

        public decimal UsedSlots { get; set; }

        /// <summary>
        /// Shows hours and minutes only; one day and 9:05 gives "09:05".
        /// </summary>
        public string FromTimeFormatted => FromTime.ToString(@"hh\:mm");
    }
}
