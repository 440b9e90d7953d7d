/*
 * Adapts the native SDK's network-type callback to managed delegates. The SDK calls
 * OnSupportedNetwork with a username or calls OnPrivateNetwork, and each forwards to the delegate
 * given at construction. A null delegate is skipped, so a caller may pass null for an outcome it
 * ignores.
 */
using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using System;

namespace SelviRel.Android
{
    /// <summary>
    /// Interface Implementation of IPridelinNetworkTypeListener from Java
    /// </summary>
    internal class PridelinNetworkTypeListener : Java.Lang.Object, IPridelinNetworkTypeListener
    {
        private readonly Action<string> _supportedNetwork;
        private readonly Action _privateNetwork;

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="supportedNetwork">Supported network method</param>
        /// <param name="privateNetwork">Private network method</param>
		public PridelinNetworkTypeListener(Action<string> supportedNetwork, Action privateNetwork)
        {
            _supportedNetwork = supportedNetwork;
            _privateNetwork = privateNetwork;
        }

        public void OnPrivateNetwork()
        {
            _privateNetwork?.Invoke();
        }

        public void OnSupportedNetwork(string username)
        {
            // The username is passed through unchanged, with no null or empty check here.
            _supportedNetwork?.Invoke(username);
        }
    }
}
