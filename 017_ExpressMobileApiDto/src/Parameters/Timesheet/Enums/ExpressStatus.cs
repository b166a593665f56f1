/*
 * Timesheet statuses banded by hundreds, so value / 100 gives the band: ReProcess 301 gives 3,
 * ProcessError 400 gives 4. NotSet 0 is the default.
 */
using System;

namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum ExpressStatus
    {
        NotSet = 0,

        // "In Progress" statuses
        InProgress = 100,
        Removed = 101,
        Pending = 102,
        ClientLiteSubmitted = 103,

        // "Approved" statuses
        Approved = 200,
        Declined = 201,
        Processed = 300,
        ReProcess = 301,

        // "Error" statuses
        ProcessError = 400
    }
}
