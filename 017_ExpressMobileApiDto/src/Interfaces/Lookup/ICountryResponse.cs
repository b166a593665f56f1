/*
 * Read-only List of ICountry entries for the country lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface ICountryResponse
    {
        List<ICountry> Countries { get; }
    }
}
