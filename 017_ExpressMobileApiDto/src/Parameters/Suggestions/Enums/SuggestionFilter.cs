/*
 * Suggestion categories Location, Jobs and PSC, numbered 1 to 3.
 */
namespace Express.MobileApi.Dto.Parameters.Suggestions.Enums
{
    public enum SuggestionFilter
    {
        Location = 1,
        Jobs = 2,
        PSC = 3
    }
}
