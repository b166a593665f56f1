/*
 * SQLite cache row holding the whole country list as one text blob, copied from an
 * ICountryResponse.
 */
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Lookup
{
    public class SQLiteCountryResponse : ICountryResponse
    {
        /// <summary>
        /// The key defaults to 1, so every saved instance targets the same single row.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; } = 1;

        public SQLiteCountryResponse() { }

        public SQLiteCountryResponse(ICountryResponse countryResponse)
        {
            // Copies only Id and Name into new Country objects. A null Countries list on the
            // source throws.
            CountriesValue = countryResponse.Countries.Select(c => new Country { Id = c.Id, Name = c.Name }).ToList();
        }

        [TextBlob("CountriesBlobbed")]
        public List<Country> CountriesValue { get; set; }

        public string CountriesBlobbed { get; set; }

        /// <summary>
        /// Builds a new interface-typed list on every read. It throws if CountriesValue was never
        /// set or loaded.
        /// </summary>
        public List<Express.MobileApi.Dto.Interfaces.Shared.ICountry> Countries => CountriesValue.Cast<Express.MobileApi.Dto.Interfaces.Shared.ICountry>().ToList();
    }
}
