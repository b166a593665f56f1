/*
 * Carries one TrackedJobStatus; as a flags enum it can combine several statuses.
 */
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Interfaces.Mobile
{
    public interface ITrackedJobsFilter
    {
        TrackedJobStatus Status { get; }
    }
}
