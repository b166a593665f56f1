/*
 * Adapts System.Timers.Timer to the ITimer interface. AutoReset, Enabled, Interval, Start and Stop
 * pass straight through to one inner timer that this object owns. The inner Elapsed event is
 * raised again as ElapsedEventArgs carrying the inner event's signal time.
 */
using System;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// ITimer over a system timer.
    /// </summary>
    internal class Timer : ITimer
    {
        private readonly System.Timers.Timer timer = new System.Timers.Timer();

        public Timer()
        {
            // The wrapper, not the inner timer, is the sender, so handlers see the ITimer. No
            // SynchronizingObject is set, so System.Timers.Timer raises this on a thread-pool
            // thread, not the UI thread.
            timer.Elapsed += (s, e) => Elapsed?.Invoke(this, new ElapsedEventArgs(e.SignalTime));
        }

        public event EventHandler<ElapsedEventArgs> Elapsed;

        public bool AutoReset
        {
            get { return timer.AutoReset; }
            set { timer.AutoReset = value; }
        }

        public bool Enabled
        {
            get { return timer.Enabled; }
            set { timer.Enabled = value; }
        }

        public double Interval
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        /// <summary>
        /// Starts the interval over.
        /// </summary>
        public void Reset()
        {
            timer.Stop();
            timer.Start();
        }
    }
}
