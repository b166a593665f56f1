using System;
using System.Threading.Tasks;

namespace Express.Services
{
    /// <summary>
    /// Repeating or one-shot timer driven by Task.Delay; ticks run on whatever context resumes
    /// after the delay.
    /// </summary>
    public class TimerService
    {
        /// <summary>
        /// Is the timer currently running
        /// </summary>
        public bool IsRunning { get; private set; } = false;
        /// <summary>
        /// The interval to tick on
        /// </summary>
        public TimeSpan Interval { get; set; }
        /// <summary>
        /// Callback when the timer has ticked
        /// </summary>
        public Action Tick { get; set; }
        /// <summary>
        /// Is the timer only suppossed to run once?
        /// </summary>
        public bool RunOnce { get; set; } = false;
        /// <summary>
        /// Callback when the timer has stopped
        /// </summary>
        public Action Stopped { get; set; }
        /// <summary>
        /// Callback when the timer has started
        /// </summary>
        public Action Started { get; set; }

        private int _generation;

        public TimerService(TimeSpan interval, Action tick = null, bool runOnce = false)
        {
            Interval = interval;
            Tick = tick;
            RunOnce = runOnce;
        }

        /// <summary>
        /// Start a timer
        /// </summary>
        /// <returns>The timer</returns>
        public TimerService Start()
        {
            // Repeated Start calls while running are ignored so only one loop exists.
            if (!IsRunning)
            {
                IsRunning = true;
                _generation++;
                Started?.Invoke();
                // Not awaited: Start returns immediately and exceptions from Tick are lost with
                // the task.
                RunTimer();
            }

            return this;
        }

        /// <summary>
        /// Stop the timer
        /// </summary>
        public void Stop()
        {
            // Stop does not cancel the pending delay; the loop exits after it elapses, and a loop
            // from an earlier Start exits without ticking once a newer Start has begun.
            IsRunning = false;
            Stopped?.Invoke();
        }

        private async Task RunTimer()
        {
            var generation = _generation;
            while (IsRunning && generation == _generation)
            {
                await Task.Delay(Interval);
                // Rechecked after the delay so a Stop during the wait suppresses the tick.
                if (IsRunning && generation == _generation)
                {
                    Tick?.Invoke();

                    if (RunOnce)
                    {
                        Stop();
                    }
                }
            }
        }
    }
}
