/*
 * Sort instruction pairing a field to order by with a direction.
 */
using Express.MobileApi.Dto.Jobs.Params;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Parameters.Jobs
{
    public class Ordering
    {
        public OrderDirection Direction { get; set; }
        public OrderField Field { get; set; }
    }
}
