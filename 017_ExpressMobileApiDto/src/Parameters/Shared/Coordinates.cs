/*
 * Holds a latitude and longitude pair as doubles behind ICoordinates, with no range check on
 * either value.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Parameters.Shared
{
    public class Coordinates : ICoordinates
    {
        ///<summary>
        ///Latitude
        ///</summary>
        public double Latitude { get; set; }
        ///<summary>
        ///Longitude
        ///</summary>
        public double Longitude { get; set; }
    }
}
