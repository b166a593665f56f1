/*
 * Flags for office tracking; Saved|Applied is 3, with None as zero.
 */
using System;

namespace Express.MobileApi.Dto.Parameters.Shared.Enums
{
    [Flags]
    public enum TrackedOfficeStatus
    {
        None = 0,
        Saved = 1,
        Applied = 2,
        YouRemoved = 4
    }
}
