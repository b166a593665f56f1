/*
 * Twenty-four-hour payable-time cap; it is static readonly because a TimeSpan cannot be const.
 */
using System;

namespace Express.Configuration
{
    public static class TimeCardConfiguration
    {
        public static readonly TimeSpan MaximumPayableTime = TimeSpan.FromHours(24);
    }
}
