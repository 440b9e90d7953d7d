// Stands in for the venue Wi-Fi hotspot SDK behind SelviRel.ISelviRel (on Android, SelviRel.Android over
// the Pridelin SDK of Com.Pridelin.Wifisdk): the phone is on the venue's Wi-Fi; Start logs the app's user into the hotspot,
// Stop and Logout end that, and the status follows. Callbacks come back on the main thread. Members the
// app never calls are not stood in for.
using System;
using System.Collections.Generic;
using SelviRel;

namespace Galdadex.Host
{
    public sealed class HotspotSdk : ISelviRel
    {
        string _username;

        public ConnectivityStatus Status { get; private set; } = ConnectivityStatus.Offline;
        public string User { get; private set; }

        public void SetCredentials(string username, string password) => _username = username;

        public void Start(string uniqueCode, Dictionary<string, string> additionalInfo)
        {
            // the SDK takes no user before the app's own credentials are set
            Status = _username == null ? ConnectivityStatus.Unauthorized : ConnectivityStatus.Online;
            User = _username == null ? null : uniqueCode;
            Host.Current?.Note($"wifi: {Status}" + (User != null ? " as " + User : ""));
        }

        public void Stop() { Status = ConnectivityStatus.Offline; Host.Current?.Note("wifi: Offline"); }

        public ConnectivityStatus GetCurrentConnectivityStatus() => Status;

        public void HttpsUnlock(Action success, Action failure) => Xamarin.Forms.Device.BeginInvokeOnMainThread(success);

        public void Logout(Action success, Action failure)
        {
            User = null;
            Status = ConnectivityStatus.Unauthorized;
            Xamarin.Forms.Device.BeginInvokeOnMainThread(success);
        }

        static Exception NotCalled() => new NotSupportedException("The app does not call this member of the hotspot SDK.");
        public string GetCurrentConnectivityStatusDescription() => throw NotCalled();
        public string GetCurrentUsername() => throw NotCalled();
        public void RemoveStoredUsername() => throw NotCalled();
        public void AdditionalDeviceLogin(string code, Action success, Action failure) => throw NotCalled();
        public void IsConnectedToSupportedNetwork(Action<string> supportedNetwork, Action privateNetwork) => throw NotCalled();
        public string GenerateAnonymousUniqueCode() => throw NotCalled();
        public void AcknowledgeAppUsage(Action success, Action failure) => throw NotCalled();
        public SelviRelSettings GetSettings() => throw NotCalled();
    }
}
