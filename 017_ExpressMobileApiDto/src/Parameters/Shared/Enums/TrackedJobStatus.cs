/*
 * Flags for a tracked job's states, so values combine: Saved|Applied is 5.
 */
using System;

namespace Express.MobileApi.Dto.Parameters.Shared.Enums
{
    [Flags]
    public enum TrackedJobStatus
    {
        None = 0,
        Saved = 1,
        /// <summary>
        /// Tracked is an alias for Saved; both equal 1 and cannot be told apart at runtime.
        /// </summary>
        Tracked = Saved,
        Viewed = 2,
        Applied = 4,
        InterviewBooked = 8,
        Expired = 16,
        Hidden = 32,
        YouRemoved = 64
    }
}
