/*
 * Starts a timer with a given period, resets it, or ends it.
 */
using System;

namespace Express.Utils.Interfaces
{
    public interface ITimer
    {
        void Start(TimeSpan period);
        void Reset();
        void End();
    }
}
