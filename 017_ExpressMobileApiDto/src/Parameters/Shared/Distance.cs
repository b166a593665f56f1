/*
 * Pairs a DistanceUnit with a double Value, and nothing checks the value, so zero or negative
 * values pass through.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Parameters.Shared
{
    public class Distance : IDistance
    {
        ///<summary>
        ///Unit
        ///</summary>
        public DistanceUnit Unit { get; set; }
        ///<summary>
        ///Value
        ///</summary>
        public double Value { get; set; }
    }
}
