/*
 * Abstracts a timer with an Elapsed event, AutoReset, Enabled, a double Interval, and Start, Stop
 * and Reset.
 */
using System;

namespace Torlalor.Mobile.Model
{
    public interface ITimer
    {
        event EventHandler<ElapsedEventArgs> Elapsed;

        bool AutoReset { get; set; }
        bool Enabled { get; set; }
        double Interval { get; set; }

        void Start();
        void Stop();
        void Reset();
    }
}
