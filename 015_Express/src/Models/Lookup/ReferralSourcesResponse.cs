/*
 * Holds the referral-source lookup list. The converter makes Newtonsoft.Json create each IListItem
 * entry as a plain ListItem, since an interface cannot be instantiated directly.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Lookup
{
    public class ReferralSourcesResponse : IReferralSourceResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<IListItem, ListItem>))]
        public IList<IListItem> Items { get; set; }
    }
}
