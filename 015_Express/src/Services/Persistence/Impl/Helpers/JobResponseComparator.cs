/*
 * Counts two job responses as equal when their Id values match, ignoring every other field, and
 * hashes by Id alone to stay consistent with that.
 */
using Express.MobileApi.Dto.Interfaces.Jobs;
using System.Collections.Generic;

namespace Express.Services.Persistence.Impl.Helpers
{
    public class JobResponseComparator : IEqualityComparer<IJobResponse>
    {
        public bool Equals(IJobResponse x, IJobResponse y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(IJobResponse obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
