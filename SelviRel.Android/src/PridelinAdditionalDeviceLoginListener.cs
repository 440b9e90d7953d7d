using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using System;

namespace SelviRel.Android
{
    /// <summary>
    /// Interface Implementation of IPridelinAdditionalDeviceLoginListener from Java
    /// </summary>
    internal class PridelinAdditionalDeviceLoginListener : Java.Lang.Object, IPridelinAdditionalDeviceLoginListener
    {
        /// <summary>
        /// Either callback may be null; invocation uses a null check so no exception is raised for
        /// it.
        /// </summary>
        private readonly Action _success;
        private readonly Action _failure;

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="success">Success method</param>
        /// <param name="failure">Failure method</param>
		public PridelinAdditionalDeviceLoginListener(Action success, Action failure)
        {
            _success = success;
            _failure = failure;
        }

        public void OnFailure()
        {
            // Called on the SDK's thread, so UI updates in the callback must be marshalled by the
            // caller.
            _failure?.Invoke();
        }

        public void OnSuccess()
        {
            _success?.Invoke();
        }
    }
}
