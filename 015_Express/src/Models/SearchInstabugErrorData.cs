/*
 * Instabug error context that adds the search mode, passed as a string, to the five base fields.
 * Every value is set once in the constructor.
 */
namespace Express.Models
{
    public class SearchInstabugErrorData : InstabugErrorData
    {
        public string SearchMode { get; }

        public SearchInstabugErrorData(string screenName, string errorCode, string correlationId, string requestMethod, string endpoint, string searchMode)
            : base(screenName, errorCode, correlationId, requestMethod, endpoint)
        {
            SearchMode = searchMode;
        }
    }
}
