using System;
using System.Collections.Generic;

namespace SelviRel
{
    /// <summary>
    /// Shared contract for hotspot login; most operations report their outcome through success and
    /// failure callbacks instead of return values.
    /// </summary>
    public interface ISelviRel
    {
        /// <summary>
        /// Supplies the username and password used to log into the network.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        void SetCredentials(string username, string password);

        /// <summary>
        /// Starts with the specified uniqueCode and additionalInfo.
        /// </summary>
        /// <param name="uniqueCode">Unique code identifying the device.</param>
        /// <param name="additionalInfo">Additional info, a dictionary of parameters containing additional information about the user.</param>
        void Start(
            string uniqueCode,
            Dictionary<string, string> additionalInfo);

        /// <summary>
        /// Stops the service.
        /// </summary>
        void Stop();

        /// <summary>
        /// Gets the current connectivity status.
        /// </summary>
        /// <returns>The current connectivity status.</returns>
        ConnectivityStatus GetCurrentConnectivityStatus();

        /// <summary>
        /// Gets the current connectivity status description.
        /// </summary>
        /// <returns>The current connectivity status description.</returns>
        string GetCurrentConnectivityStatusDescription();

        /// <summary>
        /// Logout the user if one is logged in.
        /// </summary>
        /// <param name="success">Callback to be called once logout has succeeded.</param>
        /// <param name="failure">Callback to be called once logout has failed.</param>
        void Logout(Action success, Action failure);

        /// <summary>
        /// Gets the stored username that has previously been used to log in.
        /// </summary>
        /// <returns>The name of the current username.</returns>
        string GetCurrentUsername();

        /// <summary>
        /// If a username has been saved, it will be deleted from internal storage.
        /// </summary>
        void RemoveStoredUsername();

        /// <summary>
        /// Logs in an additional device using an activation code.
        /// </summary>
        /// <param name="code">Code.</param>
        /// <param name="success">Success.</param>
        /// <param name="failure">Failure.</param>
        void AdditionalDeviceLogin(string code, Action success, Action failure);

        /// <summary>
        /// Unlocks a device locked by a secure http redirect.
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="failure">Failure.</param>
        void HttpsUnlock(Action success, Action failure);

        /// <summary>
        /// Determines whether the network name (SSID) is one of the known supported Wi-Fi networks.
        /// </summary>
        /// <param name="supportedNetwork">Supported network, string is the name of the network.</param>
        /// <param name="privateNetwork">Private network, also other unknown networks.</param>
        void IsConnectedToSupportedNetwork(
            Action<string> supportedNetwork,
            Action privateNetwork);

        /// <summary>
        /// This method is used to generate a unique code for the user.
        /// </summary>
        /// <returns>The unique code.</returns>
        string GenerateAnonymousUniqueCode();

        /// <summary>
        /// Acknowledges that the app is being used.
        /// </summary>
        /// <param name="success">Success callback.</param>
        /// <param name="failure">Failure callback.</param>
        void AcknowledgeAppUsage(Action success, Action failure);

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <returns>The settings.</returns>
        SelviRelSettings GetSettings();
    }
}
