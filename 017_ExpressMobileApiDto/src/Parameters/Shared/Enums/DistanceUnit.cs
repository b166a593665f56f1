/*
 * Unit for IDistance.Value: miles or kilometers, with no zero member.
 */
namespace Express.MobileApi.Dto.Parameters.Shared.Enums
{
    public enum DistanceUnit
    {
        Miles = 1,
        Kilometers = 2
    }
}
