using System;

namespace JalsaLio.NativeServices
{
    /// <summary>
    /// The platform's Salesforce Marketing Cloud push SDK.
    /// </summary>
    public interface ISalesforceService
    {
        event EventHandler Initialized;

        event EventHandler<NotificationTokenEventArgs> NotificationTokenChanged;

        void Init();

        void SetContactKey(string contactKey);
    }
}
