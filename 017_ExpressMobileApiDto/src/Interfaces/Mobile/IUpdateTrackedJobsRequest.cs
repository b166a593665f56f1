/*
 * Carries a list of integer job ids for a tracked-jobs update request.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Interfaces.Mobile
{
    public interface IUpdateTrackedJobsRequest
    {
        List<int> JobIds { get; }
    }
}
