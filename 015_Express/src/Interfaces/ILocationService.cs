/*
 * Declares enabling and checking location services and fetching Models.Location values, with the
 * saved-locations query taking a count that defaults to 10.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface ILocationService
    {
        Task EnableLocationServicesAsync();

        Task<bool> IsEnabledAsync();

        Task<bool> IsGrantedAsync();

        Task<IEnumerable<Models.Location>> GetLatestSavedLocationsAsync(int count = 10);

        Task<Models.Location> GetCurrentLocationAsync();
    }
}
