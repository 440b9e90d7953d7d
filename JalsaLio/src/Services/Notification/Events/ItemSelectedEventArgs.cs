/*
 * Event data for ItemSelected: the source group plus the parsed selection payload.
 */
using System;
using JalsaLio.Services.Notification.Entities;

namespace JalsaLio.Services.Notification.Events
{
    public class ItemSelectedEventArgs : EventArgs
    {
        public Guid GroupId { get; set; }
        public ItemSelected ItemSelected { get; set; }
    }
}
