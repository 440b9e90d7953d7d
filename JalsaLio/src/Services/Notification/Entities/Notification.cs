/*
 * Envelope header that is read first to learn a message's group and type.
 */
using System;

namespace JalsaLio.Services.Notification.Entities
{
    public class Notification
    {
        public Guid GroupId { get; set; }
        public MessageTypeEnum MessageType { get; set; }
    }
}
