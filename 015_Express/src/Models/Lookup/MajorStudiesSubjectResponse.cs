/*
 * Holds the major-studies-subject lookup list. The converter makes Newtonsoft.Json create each
 * IListItem entry as a concrete MajorStudiesSubject, since an interface cannot be instantiated.
 */
using System.Collections.Generic;
using Express.Core.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Lookup
{
    public class MajorStudiesSubjectResponse : IMajorStudiesSubjectResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<IListItem, MajorStudiesSubject>))]
        public IList<IListItem> Items { get; set; }
    }
}
