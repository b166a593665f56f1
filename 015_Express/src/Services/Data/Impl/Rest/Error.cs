/*
 * Failure details carried by a response: message, optional body, endpoint, HTTP status and method,
 * and an optional structured server error.
 */
using System.Net;
using Express.MobileApi.Dto.Errors;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Data.Impl.Rest
{
    public class Error
    {
        public string Message { get; set; }

        public string Content { get; set; }

        public string Endpoint { get; set; }

        public HttpStatusCode HttpStatusCode { get; set; }

        public HttpMethod HttpMethod { get; set; }

        public IErrorMessage ErrorMessage { get; set; }

        public bool IsGeneralError { get; set; }

        /// <summary>
        /// The status prints as its number, so an Error with no status set shows Code=0, as in
        /// [Error: Message=x Code=0]; RequestTimeout would show 408.
        /// </summary>
        public override string ToString() => $"[Error: Message={Message} Code={(int)HttpStatusCode}]";
    }
}
