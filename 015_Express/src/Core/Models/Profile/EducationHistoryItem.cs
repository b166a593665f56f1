/*
 * One education history entry. Its dates are kept as unparsed strings, its EducationLevel item
 * type is an enum, and its degree and subject are list items.
 */
using Express.Core.Models.Shared;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Profile
{
    public class EducationHistoryItem : IEducationHistoryItem
    {
        public string CompletionDate { get; set; }

        /// <summary>
        /// Degree and Subject are declared as IListItem but are read from JSON as the Shared
        /// subclasses Degree and MajorStudiesSubject.
        /// </summary>
        [JsonConverter(typeof(InterfaceTypeConverter<Degree>))]
        public IListItem Degree { get; set; }

        public string From { get; set; }

        public int Id { get; set; }

        public string Institution { get; set; }

        public EducationLevel ItemType { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<MajorStudiesSubject>))]
        public IListItem Subject { get; set; }

        public string To { get; set; }
    }
}
