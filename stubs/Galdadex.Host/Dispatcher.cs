// Stands in for the phone's UI thread (Android's main looper): one thread runs posted work and timers in
// order. It is the SynchronizationContext of that thread, so awaits come back to it; async void methods
// (Command(async ..)) count as outstanding operations, and whatever they throw is rethrown from RunUntil.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Galdadex.Host
{
    public sealed class Dispatcher : SynchronizationContext
    {
        sealed class Timer { public long Due; public TimeSpan Interval; public Func<bool> Callback; }

        readonly object _lock = new object();
        readonly Queue<(SendOrPostCallback, object)> _queue = new Queue<(SendOrPostCallback, object)>();
        readonly List<Timer> _timers = new List<Timer>();
        readonly List<Exception> _errors = new List<Exception>();
        readonly AutoResetEvent _signal = new AutoResetEvent(false);
        readonly Stopwatch _clock = Stopwatch.StartNew();
        int _asyncVoidOps;
        long _lastPostRun;

        public Dispatcher() { Thread = Thread.CurrentThread; }

        public Thread Thread { get; }
        public int PendingAsyncVoid => Volatile.Read(ref _asyncVoidOps);
        public bool QueueEmpty { get { lock (_lock) return _queue.Count == 0; } }
        /// <summary>Nothing queued and no async void method still running.</summary>
        public bool Idle => QueueEmpty && PendingAsyncVoid == 0;
        /// <summary>Time since the loop last ran posted work (not a timer).</summary>
        public TimeSpan SinceLastPost => TimeSpan.FromMilliseconds(_clock.ElapsedMilliseconds - Volatile.Read(ref _lastPostRun));
        /// <summary>Runs after each piece of work (the host redraws what changed).</summary>
        public Action AfterWork { get; set; }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_lock) _queue.Enqueue((d, state));
            _signal.Set();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref _asyncVoidOps);
        public override void OperationCompleted() => Interlocked.Decrement(ref _asyncVoidOps);

        /// <summary>Calls <paramref name="callback"/> every <paramref name="interval"/> until it returns false.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_lock) _timers.Add(new Timer { Due = _clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback });
            _signal.Set();
        }

        /// <summary>Runs one queued item or one due timer; false when there was nothing to do.</summary>
        public bool RunOne()
        {
            SendOrPostCallback work = null; object state = null; Timer timer = null;
            lock (_lock)
            {
                if (_queue.Count > 0) (work, state) = _queue.Dequeue();
                else
                {
                    var now = _clock.ElapsedMilliseconds;
                    timer = _timers.Find(t => t.Due <= now);
                    if (timer == null) return false;
                    _timers.Remove(timer);
                }
            }
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                if (work != null) { work(state); Volatile.Write(ref _lastPostRun, _clock.ElapsedMilliseconds); }
                else if (timer.Callback())
                    lock (_lock) { timer.Due = _clock.ElapsedMilliseconds + (long)timer.Interval.TotalMilliseconds; _timers.Add(timer); }
                AfterWork?.Invoke();
            }
            catch (Exception e) { lock (_lock) _errors.Add(e); }
            finally { SetSynchronizationContext(previous); }
            return true;
        }

        /// <summary>Pumps until <paramref name="done"/> holds (true) or the time is up (false); rethrows what the work threw.</summary>
        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            if (Thread.CurrentThread != Thread) throw new InvalidOperationException("The loop runs on the thread that created the host.");
            var end = _clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            while (true)
            {
                ThrowErrors();
                if (done()) return true;
                if (RunOne()) continue;
                var left = end - _clock.ElapsedMilliseconds;
                if (left <= 0) return false;
                _signal.WaitOne((int)Math.Min(left, NextTimerMs()));
            }
        }

        long NextTimerMs()
        {
            lock (_lock)
            {
                long next = 100;
                foreach (var t in _timers) next = Math.Min(next, Math.Max(1, t.Due - _clock.ElapsedMilliseconds));
                return next;
            }
        }

        void ThrowErrors()
        {
            Exception first;
            lock (_lock)
            {
                if (_errors.Count == 0) return;
                first = _errors.Count == 1 ? _errors[0] : new AggregateException(_errors);
                _errors.Clear();
            }
            ExceptionDispatchInfo.Capture(first).Throw();
        }
    }
}
