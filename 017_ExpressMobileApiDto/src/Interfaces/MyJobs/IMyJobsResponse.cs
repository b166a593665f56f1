/*
 * Returns a job list as integer ids only.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.MyJobs
{
    public interface IMyJobsResponse
    {
        List<int> JobIds { get; }
    }
}
