/*
 * The same envelope with its typed Message body, used for the second, typed parse.
 */
using System;
namespace JalsaLio.Services.Notification.Entities
{
    public class Notification<T>
    {
        public Guid GroupId { get; set; }
        public MessageTypeEnum MessageType { get; set; }
        public T Message { get; set; }
    }
}
