/*
 * Wraps System.Timers.Timer so that a stored handler runs each time the period elapses. Start
 * replaces any earlier timer, Reset stops it and unhooks the handler, and End also drops the
 * timer.
 */
using System;
using System.Timers;
using Express.Utils.Interfaces;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Express.Utils
{
    public class Timer : ITimer
    {
        private System.Timers.Timer _timer;
        private readonly Action _timerHandler;

        public Timer(Action timerHandler)
        {
            _timerHandler = timerHandler;
        }

        public void Start(TimeSpan period)
        {
            // Stopping and unhooking the previous timer first keeps two timers from both invoking
            // the handler after a restart.
            Reset();

            _timer = new System.Timers.Timer(period.TotalMilliseconds);
            _timer.Elapsed += OnReachedZero;
            _timer.Start();
        }

        private void OnReachedZero(object sender, EventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the handler runs off the caller's
            // thread.
            _timerHandler?.Invoke();
        }

        public void Reset()
        {
            if (_timer == null)
            {
                return;
            }

            _timer.Stop();
            _timer.Elapsed -= OnReachedZero;
        }

        public void End()
        {
            Reset();
            
            // After End, Reset returns at once until Start creates a new timer.
            _timer = null;
        }
    }
}
