/*
 * Empty ListItem subclass, used as the concrete type when JSON fills EducationHistoryItem.Subject.
 */
using Express.MobileApi.Dto.Parameters.Shared;

namespace Express.Core.Models.Shared
{
    public class MajorStudiesSubject : ListItem
    {
    }
}
