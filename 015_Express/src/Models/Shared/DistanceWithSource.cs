/*
 * A Distance that also records its DistanceSource.
 */
using Express.MobileApi.Dto.Parameters.Shared;

namespace Express.Models.Shared
{
    public class DistanceWithSource : Distance
    {
        public DistanceSource DistanceSource { get; set; }
    }
}
