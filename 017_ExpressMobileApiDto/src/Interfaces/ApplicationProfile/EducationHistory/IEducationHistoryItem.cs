/*
 * Read-only education entry. Degree and Subject are IListItem values like those in the degree and
 * subject lookup responses, dates are unparsed strings, and ItemType sets the education level.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory
{
    public interface IEducationHistoryItem
    {
        int Id { get; }
        IListItem Degree { get; }
        string CompletionDate { get; }
        string From { get; }
        string To { get; }
        string Institution { get; }
        IListItem Subject { get; }
        EducationLevel ItemType { get; }
    }
}
