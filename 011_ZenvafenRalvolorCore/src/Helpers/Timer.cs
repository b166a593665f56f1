/*
 * Wraps System.Threading.Timer in a start and stop state guarded by a single lock. Start creates
 * the underlying timer with the interval as its first delay and, unless oneShot is set, as its
 * period. Stop disposes that timer, so each Start builds a fresh one. OnTick checks IsRunning
 * under the lock, so a callback already queued when Stop ran does nothing, and then calls tick
 * outside the lock.
 */
using System;
using System.Threading;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    /// <summary>
    /// Portable timer: calls tick after each interval, once when oneShot is true. Stop can be
    /// followed by Start again; Stop and Dispose may be called more than once.
    /// </summary>
    public class Timer : IDisposable
    {
        private readonly TimeSpan _interval;
        private readonly Action _tick;
        private readonly bool _oneShot;
        private readonly object _lock = new object();
        private System.Threading.Timer _timer;
        private bool _disposed;

        public Timer(TimeSpan interval, Action tick, bool oneShot)
        {
            _interval = interval;
            _tick = tick;
            _oneShot = oneShot;
        }

        public bool IsRunning { get; private set; }

        public void Start()
        {
            lock (_lock)
            {
                // A Start while running is ignored, and so is any Start after Dispose.
                if (_disposed || IsRunning)
                    return;
                IsRunning = true;
                _timer = new System.Threading.Timer(OnTick, null, _interval, _oneShot ? Timeout.InfiniteTimeSpan : _interval);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                IsRunning = false;
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        private void OnTick(object state)
        {
            lock (_lock)
            {
                if (!IsRunning)
                    return;
                // A one-shot timer stops itself before ticking, so IsRunning is false during the
                // callback and Start can re-arm it from there. Stop re-enters the lock this thread
                // already holds.
                if (_oneShot)
                    Stop();
            }
            // Called outside the lock, so tick can call Start or Stop, and a slow tick does not
            // hold up other threads' Start or Stop.
            _tick();
        }

        public void Dispose()
        {
            Stop();
            // Set after Stop, so any later Start returns at once.
            _disposed = true;
        }
    }
}
