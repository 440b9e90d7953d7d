using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using System;

namespace SelviRel.Android
{
    /// <summary>
    /// Interface Implementation of IPridelinAcknowledgeAppUsageListener from Java
    /// </summary>
    internal class PridelinAcknowledgeAppUsageListener : Java.Lang.Object, IPridelinAcknowledgeAppUsageListener
    {
        /// <summary>
        /// Callbacks may be null; each one is null-checked at the time it is invoked, so either
        /// outcome can be ignored.
        /// </summary>
        private readonly Action _success;
        private readonly Action _failure;

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="success">Success method</param>
        /// <param name="failure">Failure method</param>
		public PridelinAcknowledgeAppUsageListener(Action success, Action failure)
        {
            _success = success;
            _failure = failure;
        }

        public void OnFailure()
        {
            // Runs on whatever thread the SDK calls back on, so the caller must marshal to the UI
            // thread itself.
            _failure?.Invoke();
        }

        public void OnSuccess()
        {
            _success?.Invoke();
        }
    }
}
