/*
 * Implements ISelviRel on Android by forwarding each call to the shared SelviRelSDK.Instance
 * singleton, passing Xamarin.Essentials' Platform.AppContext wherever the SDK method takes a
 * context. The asynchronous operations wrap the caller's success and failure delegates in a new
 * listener object that the SDK calls back later, so these methods return as soon as the listener
 * is handed over. Connectivity status is translated from the SDK's status type into the shared
 * ConnectivityStatus.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace SelviRel.Android
{
    /// <summary>
    /// SelviRel implementation for Android
    /// </summary>
    public class SelviRel : ISelviRel
    {
        public void AcknowledgeAppUsage(Action success, Action failure)
        {
            // A fresh listener is built on every call, so each request reports only to the
            // delegates passed with it.
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.AcknowledgeAppUsage(Platform.AppContext, new PridelinAcknowledgeAppUsageListener(success, failure));
        }

        public void AdditionalDeviceLogin(string code, Action success, Action failure)
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.AdditionalDeviceLogin(Platform.AppContext, code, new PridelinAdditionalDeviceLoginListener(success, failure));
        }

        /// <summary>
        /// Unlike most calls here, this SDK method takes no context.
        /// </summary>
        public string GenerateAnonymousUniqueCode()
        {
            return Com.Pridelin.Wifisdk.SelviRelSDK.Instance.GenerateAnonymousUniqueCode();
        }

        public ConnectivityStatus GetCurrentConnectivityStatus()
        {
            // The status is compared against five SDK values in turn, and the first match picks
            // the shared value. A status that matches none of the five reaches the
            // NotSupportedException below, so callers must be ready for it.
            var status = Com.Pridelin.Wifisdk.SelviRelSDK.Instance.CurrentConnectivityStatus;
            if (status == Com.Pridelin.Wifisdk.PridelinConnectivityStatus.Online)
                return ConnectivityStatus.Online;
            if (status == Com.Pridelin.Wifisdk.PridelinConnectivityStatus.OnlinePrivate)
                return ConnectivityStatus.OnlinePrivate;
            if (status == Com.Pridelin.Wifisdk.PridelinConnectivityStatus.Offline)
                return ConnectivityStatus.Offline;
            if (status == Com.Pridelin.Wifisdk.PridelinConnectivityStatus.Unauthorized)
                return ConnectivityStatus.Unauthorized;
            if (status == Com.Pridelin.Wifisdk.PridelinConnectivityStatus.Checking)
                return ConnectivityStatus.Checking;
            throw new NotSupportedException();
        }

        public string GetCurrentConnectivityStatusDescription()
        {
            return Com.Pridelin.Wifisdk.SelviRelSDK.Instance.CurrentConnectivityStatusDescription;
        }

        public string GetCurrentUsername()
        {
            return Com.Pridelin.Wifisdk.SelviRelSDK.Instance.GetCurrentUsername(Platform.AppContext);
        }

        public SelviRelSettings GetSettings()
        {
            // This method throws on every call on Android, so shared code must catch
            // NotSupportedException or avoid calling it here.
            throw new NotSupportedException();
        }

        public void HttpsUnlock(Action success, Action failure)
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.HttpsUnlock(Platform.AppContext, new PridelinHttpsUnlockListener(success, failure));
        }

        /// <summary>
        /// supportedNetwork receives the username string reported by the SDK, while privateNetwork
        /// takes no argument.
        /// </summary>
        public void IsConnectedToSupportedNetwork(Action<string> supportedNetwork, Action privateNetwork)
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.IsConnectedToSupportedNetwork(Platform.AppContext, new PridelinNetworkTypeListener(supportedNetwork, privateNetwork));
        }

        public void Logout(Action success, Action failure)
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.Logout(Platform.AppContext, new SelviRelLogoutListener(success, failure));
        }

        public void RemoveStoredUsername()
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.RemoveStoredUsername(Platform.AppContext);
        }

        /// <summary>
        /// The username and password are handed to the SDK as given, with no checks here.
        /// </summary>
        public void SetCredentials(string username, string password)
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.SetCredentials(Platform.AppContext, username, password);
        }

        public void Start(string uniqueCode, Dictionary<string, string> additionalInfo)
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.Start(Platform.AppContext, uniqueCode, additionalInfo);
        }

        public void Stop()
        {
            Com.Pridelin.Wifisdk.SelviRelSDK.Instance.Stop(Platform.AppContext);
        }
    }
}
