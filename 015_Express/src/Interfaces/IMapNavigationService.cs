/*
 * Declares opening maps by address or coordinates and showing directions, each returning a bool;
 * the optional name, address and start coordinates default to null.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.Interfaces
{
    public interface IMapNavigationService
    {
        bool OpenMaps(string address);

        bool OpenMaps(ICoordinates coordinates, string fullLocationAddressWithName = null);

        bool ShowDirectionsInMaps(
            ICoordinates coordinatesTo,
            string address = null,
            ICoordinates coordinatesFrom = null);
    }
}
