/*
 * Carries the single boolean Value that the checkPin call returns.
 */
namespace JalsaLio.Services.Customer.Entities
{
    public class CheckPinResponse
    {
        public bool Value { get; set; }
    }
}
