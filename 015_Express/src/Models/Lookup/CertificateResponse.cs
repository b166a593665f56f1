/*
 * Holds the certificate lookup list. The converter makes Newtonsoft.Json create each IListItem
 * entry as a concrete Certificate, since an interface cannot be instantiated.
 */
using System.Collections.Generic;
using Express.Core.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Lookup
{
    public class CertificateResponse : ICertificateResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<IListItem, Certificate>))]
        public IList<IListItem> Items { get; set; }
    }
}
