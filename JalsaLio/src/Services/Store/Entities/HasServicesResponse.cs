/*
 * Single boolean reply deserialized by StoreService.HasServices.
 */
namespace JalsaLio.Services.Store.Entities
{
    public class HasServicesResponse
    {
        public bool Value { get; set; }
    }
}
