/*
 * Collects disposables under a lock on its own list and disposes them together. Clear disposes the
 * current members but leaves the composite usable. Dispose does the same and then marks the
 * composite disposed, after which every Add disposes its argument at once instead of storing it.
 * The delegate overloads of Add wrap cleanup code in AnonymousDisposable, so event unsubscriptions
 * can be registered and released by one Dispose call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JalsaLio.Helpers
{
    public sealed class CompositeDisposable : IEnumerable<IDisposable>, IDisposable
    {
        private readonly List<IDisposable> _disposables;

        public CompositeDisposable()
        {
            _disposables = new List<IDisposable>();
        }

        public CompositeDisposable(IEnumerable<IDisposable> disposables)
        {
            if (disposables == null)
            {
                throw new ArgumentNullException("disposables");
            }

            _disposables = new List<IDisposable>(disposables);
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            if (disposables == null)
            {
                throw new ArgumentNullException("disposables");
            }

            _disposables = new List<IDisposable>(disposables);
        }

        /// <summary>
        /// Set only by Dispose, and read under the same lock that guards the list.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            lock (_disposables)
            {
                // Skips Clear on repeated calls, so this path disposes each member at most once.
                if (!IsDisposed)
                {
                    Clear();
                }

                IsDisposed = true;
            }
        }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            lock (_disposables)
            {
                // Returns an enumerator over a copy, so callers can iterate while other threads
                // add or clear.
                return _disposables.ToArray().AsEnumerable().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IDisposable disposable)
        {
            if (disposable == null)
            {
                throw new ArgumentNullException("disposable");
            }

            lock (_disposables)
            {
                if (IsDisposed)
                {
                    disposable.Dispose();
                }
                else
                {
                    _disposables.Add(disposable);
                }
            }
        }

        public IDisposable Add(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var disposable = new AnonymousDisposable(action);
            Add(disposable);
            return disposable;
        }

        /// <summary>
        /// Subscribes handler right away through add; disposing the returned object, or the
        /// composite, calls remove with the same handler.
        /// </summary>
        public IDisposable Add<TDelegate>(Action<TDelegate> add, Action<TDelegate> remove, TDelegate handler)
        {
            if (add == null)
            {
                throw new ArgumentNullException("add");
            }

            if (remove == null)
            {
                throw new ArgumentNullException("remove");
            }

            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            add(handler);
            return Add(() => remove(handler));
        }

        public void Clear()
        {
            lock (_disposables)
            {
                // The snapshot is taken and the list emptied before any member is disposed, so the
                // disposal loop walks only the old members.
                var oldDisposables = _disposables.ToArray();
                _disposables.Clear();

                Array.ForEach(oldDisposables, d => d.Dispose());
            }
        }
    }
}
