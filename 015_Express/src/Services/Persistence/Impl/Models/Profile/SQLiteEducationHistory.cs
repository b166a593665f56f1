/*
 * Stores one education history item, keyed by the item's own Id. Degree and subject are kept as
 * ListItem objects serialized into text blob columns. The copy constructor reads Degree and
 * Subject with 'as ListItem', while the interface setters narrow incoming values to the Degree and
 * MajorStudiesSubject types.
 */
using Express.Core.Models.Shared;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.Profile
{
    public class SQLiteEducationHistory : IEducationHistoryItem
    {
        public SQLiteEducationHistory()
        {
        }

        public SQLiteEducationHistory(IEducationHistoryItem educationItem)
        {
            // The source Id is reused as the primary key, so two items with the same Id map to the
            // same row.
            Id = educationItem.Id;
            CompletionDate = educationItem.CompletionDate;
            From = educationItem.From;
            To = educationItem.To;
            Institution = educationItem.Institution;
            // 'as' yields null when the source value is not a ListItem, so that degree or subject
            // is stored empty instead of throwing.
            DegreeValue = educationItem.Degree as ListItem;
            SubjectValue = educationItem.Subject as ListItem;
            ItemType = educationItem.ItemType;
        }

        [PrimaryKey]
        public int Id { get; set; }

        public string CompletionDate { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Institution { get; set; }
        public EducationLevel ItemType { get; set; }

        /// <summary>
        /// Serialized into DegreeBlobbed as text, so the whole list item, not just an identifier,
        /// round-trips.
        /// </summary>
        [TextBlob(nameof(DegreeBlobbed))]
        public ListItem DegreeValue { get; set; }

        public string DegreeBlobbed { get; set; }

        [Ignore]
        public IListItem Degree
        {
            get => DegreeValue;
            // A value that is not a Degree is stored as null. A Degree is kept and serialized
            // through DegreeValue.
            set => DegreeValue = value as Degree;
        }

        [TextBlob(nameof(SubjectBlobbed))]
        public ListItem SubjectValue { get; set; }

        public string SubjectBlobbed { get; set; }

        [Ignore]
        public IListItem Subject
        {
            get => SubjectValue;
            // As with Degree, a value that is not a MajorStudiesSubject becomes null in
            // SubjectValue.
            set => SubjectValue = value as MajorStudiesSubject;
        }

        public int ItemTypeValue { get; set; }
    }
}
