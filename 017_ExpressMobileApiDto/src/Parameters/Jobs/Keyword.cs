/*
 * Pairs a keyword's text with the KeywordSource it came from, behind the IKeyword interface.
 */
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Jobs.Params;

namespace Express.MobileApi.Dto.Parameters.Jobs
{
    public class Keyword : IKeyword
    {
        public string Value { get; set; }
        public KeywordSource Source { get; set; }
    }

}
