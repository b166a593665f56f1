/*
 * Settable contract for an error payload: correlation id, code, message, stack trace, ErrorSource,
 * and version and environment strings.
 */
namespace Express.MobileApi.Dto.Errors
{
    public interface IErrorMessage
    {
        string CorrelationId { get; set; }
        string Code { get; set; }
        string Message { get; set; }
        string StackTrace { get; set; }
        ErrorSource ErrorSource { get; set; }
        string ApiVersion { get; set; }
        string Environment { get; set; }
        string ExpressApiVersion { get; set; }
    }
}
