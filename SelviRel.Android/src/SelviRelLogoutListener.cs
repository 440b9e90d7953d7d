using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using System;

namespace SelviRel.Android
{
    /// <summary>
    /// Interface Implementation of ISelviRelLogoutListener from Java
    /// </summary>
    internal class SelviRelLogoutListener : Java.Lang.Object, ISelviRelLogoutListener
    {
        /// <summary>
        /// Either callback may be null; a missing one turns that outcome into a no-op instead of
        /// throwing.
        /// </summary>
        private readonly Action _success;
        private readonly Action _failure;

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="success">Success method</param>
        /// <param name="failure">Failure method</param>
		public SelviRelLogoutListener(Action success, Action failure)
        {
            _success = success;
            _failure = failure;
        }

        public void OnFailure()
        {
            // Invoked on the SDK's callback thread, not necessarily the UI thread.
            _failure?.Invoke();
        }

        public void OnSuccess()
        {
            _success?.Invoke();
        }
    }
}
