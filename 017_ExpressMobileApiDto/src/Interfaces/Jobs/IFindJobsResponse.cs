using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Jobs
{
    /// <summary>
    /// Search result with the resolved address and the jobs matched.
    /// </summary>
    public interface IFindJobsResponse
    {
        string Address { get; }
        ICoordinates Coordinates { get; }
        /// <summary>
        /// True when the search radius was widened because no jobs were found.
        /// </summary>
        bool DistanceAdjusted { get; }          // in case where distance was changed to 50 miles after no jobs discovered inside 20 miles
        bool AmbiguousAddress { get; }
        bool AllTypesOfJobs { get; }
        IEnumerable<IJobResponse> Jobs { get; }
    }
}
