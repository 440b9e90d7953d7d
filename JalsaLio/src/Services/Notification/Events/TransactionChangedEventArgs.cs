/*
 * Event data for TransactionChanged: the source group plus the parsed payload naming the
 * transaction.
 */
using System;
using JalsaLio.Services.Notification.Entities;

namespace JalsaLio.Services.Notification.Events
{
    public class TransactionChangedEventArgs : EventArgs
    {
        public Guid GroupId { get; set; }
        public TransactionChanged TransactionChanged { get; set; }
    }
}
