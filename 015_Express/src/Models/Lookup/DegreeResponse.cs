/*
 * Holds the degree lookup list. The converter makes Newtonsoft.Json create each IListItem entry as
 * a concrete Degree, since interfaces cannot be instantiated.
 */
using System.Collections.Generic;
using Express.Core.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Lookup
{
    public class DegreeResponse : IDegreeResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<IListItem, Degree>))]
        public IList<IListItem> Items { get; set; }
    }
}
