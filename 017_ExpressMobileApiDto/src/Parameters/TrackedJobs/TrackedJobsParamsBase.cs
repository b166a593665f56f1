/*
 * Shared JobIds list for the tracked-job requests. The constructor sets it to an empty list, so
 * derived requests start with no null list.
 */
using Express.MobileApi.Dto.Interfaces.Mobile;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.TrackedJobs
{
    public abstract class TrackedJobsParamsBase : IUpdateTrackedJobsRequest
    {
        protected TrackedJobsParamsBase()
        {
            JobIds = new List<int>();
        }

        public List<int> JobIds { get; set; }
    }
}
