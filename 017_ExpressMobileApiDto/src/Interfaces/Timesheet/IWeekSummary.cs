/*
 * A week's per-day summaries plus an attestation id and a message.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface IWeekSummary
    {
        IList<IDayInWeekSummary> Days { get; }
        int AttestationId { get; }
        string Message { get; }
    }
}
