/*
 * Pairs a keyword value with whether a user or an auto-suggestion supplied it.
 */
using Express.MobileApi.Dto.Jobs.Params;

namespace Express.MobileApi.Dto.Interfaces.Mobile
{
    public interface IKeyword
    {
        string Value { get; }
        KeywordSource Source { get; }
    }
}
