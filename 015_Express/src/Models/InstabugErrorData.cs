/*
 * Immutable error context for Instabug reporting: screen name, error code, correlation id, request
 * method and endpoint. Every value is set once in the constructor. MyJobsInstabugErrorData and
 * SearchInstabugErrorData extend it with extra fields.
 */
namespace Express.Models
{
    public class InstabugErrorData
    {
        public string ScreenName { get; }
        public string ErrorCode { get; }
        public string CorrelationId { get; }
        public string RequestMethod { get; }
        public string Endpoint { get; }

        public InstabugErrorData(string screenName, string errorCode, string correlationId, string requestMethod, string endpoint)
        {
            ScreenName = screenName;
            ErrorCode = errorCode;
            CorrelationId = correlationId;
            RequestMethod = requestMethod;
            Endpoint = endpoint;
        }
    }
}
