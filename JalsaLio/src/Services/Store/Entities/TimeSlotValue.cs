/*
 * Pairs a Result string with the TimeslotList of slots; either may be null.
 */
using JalsaLio.Services.Store.Entities;
using System.Collections.Generic;

namespace JalsaLio.Services.Store.Entities
{
    public class TimeSlotValue
    {
        public string Result { get; set; }

        public List<TimeSlot> TimeslotList { get; set; }
    }
}
