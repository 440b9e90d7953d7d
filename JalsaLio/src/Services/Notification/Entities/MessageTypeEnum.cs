using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JalsaLio.Services.Notification.Entities
{
    /// <summary>
    /// Kind of a hub message; it goes over the wire by name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MessageTypeEnum
    {
        NewUser,
        SelectedItem,
        ItemListChanged,
        TransacionPaid
    }
}
