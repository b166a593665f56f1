/*
 * Response of an office search: the search centre's coordinates, the matching offices and an
 * address string. The interface-typed properties carry Json.NET converters that name the concrete
 * Coordinates and Office classes.
 */
using System.Collections.Generic;
using Express.Services.Data;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Newtonsoft.Json;

namespace Express.Models.Office
{
    public class FindOfficeResponse : IFindOfficeResponse
    {
        [JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
        public ICoordinates Coordinates { get; set; }

        [JsonConverter(typeof(InterfaceListTypeConverter<IOffice, Office>))]
        public IEnumerable<IOffice> Offices { get; set; }

        public string Address { get; set; }
    }
}
