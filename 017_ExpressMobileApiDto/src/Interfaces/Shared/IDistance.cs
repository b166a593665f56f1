/*
 * A distance value paired with its unit, miles or kilometers.
 */
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Interfaces.Shared
{
    public interface IDistance
    {
        DistanceUnit Unit { get; }
        double Value { get; }
    }
}
