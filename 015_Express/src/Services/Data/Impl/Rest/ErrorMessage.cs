/*
 * Plain settable implementation of IErrorMessage for a structured server error; the code shown
 * fills only Code when it builds one itself.
 */
using Express.MobileApi.Dto.Errors;

namespace Express.Services.Data.Impl.Rest
{
    public class ErrorMessage : IErrorMessage
    {
        public string CorrelationId { get; set; }

        public string Code { get; set; }

        public string Message { get; set; }

        public string StackTrace { get; set; }

        public ErrorSource ErrorSource { get; set; }

        public string ApiVersion { get; set; }

        public string Environment { get; set; }

        public string ExpressApiVersion { get; set; }
    }
}
