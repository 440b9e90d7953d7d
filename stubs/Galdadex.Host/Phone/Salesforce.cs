// Stands in for the Salesforce Marketing Cloud push SDK behind JalsaLio.NativeServices.ISalesforceService:
// Init starts it, and then, on the main thread, it is initialized and hands over the device's push token
// (made once per phone and kept in its data folder). SetContactKey names the contact the pushes go to.
using System;
using System.IO;
using JalsaLio.NativeServices;

namespace Galdadex.Host
{
    public sealed class Salesforce : ISalesforceService
    {
        readonly string _tokenFile;

        public Salesforce(string dataFolder) => _tokenFile = Path.Combine(dataFolder, "push-token.txt");

        public event EventHandler Initialized;
        public event EventHandler<NotificationTokenEventArgs> NotificationTokenChanged;

        public string Token { get; private set; }
        public string ContactKey { get; private set; }

        public void Init()
        {
            if (!File.Exists(_tokenFile)) File.WriteAllText(_tokenFile, Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant());
            Token = File.ReadAllText(_tokenFile).Trim();
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                Initialized?.Invoke(this, EventArgs.Empty);
                NotificationTokenChanged?.Invoke(this, new NotificationTokenEventArgs(Token));
            });
        }

        public void SetContactKey(string contactKey) => ContactKey = contactKey;
    }
}
