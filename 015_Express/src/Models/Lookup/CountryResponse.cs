/*
 * Holds the country lookup list. The converter makes Newtonsoft.Json create each ICountry entry as
 * a concrete Country, since an interface cannot be instantiated.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Lookup
{
    public class CountryResponse : ICountryResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<ICountry, Country>))]
        public List<ICountry> Countries { get; set; }
    }
}
