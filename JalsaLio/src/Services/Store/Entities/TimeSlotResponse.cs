/*
 * Outer wrapper whose Value carries the Result text and the slot list.
 */
namespace JalsaLio.Services.Store.Entities
{
    public class TimeSlotResponse
    {
        public TimeSlotValue Value { get; set; }
    }
}
