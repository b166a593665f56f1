/*
 * Location lookups wrapped in Response: autocomplete takes a count that defaults to 10, and a
 * place id resolves to one Location.
 */
using Express.Models;
using Express.Services.Data.Impl.Rest;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Data
{
    public interface IGeoLocationService
    {
        Task<Response<IEnumerable<Location>>> GetAutocomplete(string location, int count = 10);

        Task<Response<Location>> GetGeoLocation(string placeId);
    }
}
