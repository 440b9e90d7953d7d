/*
 * Wraps a delegate as an IDisposable so the delegate runs on the first Dispose call only.
 */
using System;
using System.Threading;

namespace JalsaLio.Helpers
{
    public sealed class AnonymousDisposable : IDisposable
    {
        private readonly Action _action;
        private int _disposed;

        public AnonymousDisposable(Action action)
        {
            _action = action;
        }

        public void Dispose()
        {
            // Exchange sets the flag atomically, so even concurrent Dispose calls run the action
            // just once.
            if (Interlocked.Exchange(ref _disposed, 1) == 0)
            {
                _action();
            }
        }
    }
}
