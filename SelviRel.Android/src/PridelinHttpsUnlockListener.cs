using Android.Runtime;
using Com.Pridelin.Wifisdk.Listeners;
using System;

namespace SelviRel.Android
{
    /// <summary>
    /// Interface Implementation of IPridelinHttpsUnlockListener from Java
    /// </summary>
    internal class PridelinHttpsUnlockListener : Java.Lang.Object, IPridelinHttpsUnlockListener
    {
        /// <summary>
        /// Either callback may be null, in which case that outcome is silently dropped.
        /// </summary>
        private readonly Action _success;
        private readonly Action _failure;

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="success">Success method</param>
        /// <param name="failure">Failure method</param>
		public PridelinHttpsUnlockListener(Action success, Action failure)
        {
            _success = success;
            _failure = failure;
        }

        public void OnFailure()
        {
            // Called from the SDK's thread; UI work in the callback needs marshalling back to the
            // main thread.
            _failure?.Invoke();
        }

        public void OnSuccess()
        {
            _success?.Invoke();
        }
    }
}
