/*
 * Event data carrying one notification token string, set by the constructor and read-only
 * afterwards.
 */
using System;

namespace JalsaLio.NativeServices
{
    public class NotificationTokenEventArgs : EventArgs
    {
        public string Token { get; }

        public NotificationTokenEventArgs(string token)
        {
            Token = token;
        }
    }
}
