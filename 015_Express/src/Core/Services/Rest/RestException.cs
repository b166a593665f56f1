/*
 * Defines the exceptions the REST client throws with an HTTP status attached.
 * RestSecurityException derives from RestException and can carry the Error built for a 401
 * response. RefreshTokenInvalidException derives from it in turn. A catch for RestException
 * therefore also catches both derived types, so handlers for them must come first.
 */
using System;
using System.Net;
using Express.Services.Data.Impl.Rest;

namespace Express.Core.Services.Rest
{
    public class RestException : Exception
    {
        /// <summary>
        /// With no message given, the base Exception supplies its default message.
        /// </summary>
        public RestException(HttpStatusCode httpStatusCode)
        {
            HttpStatusCode = httpStatusCode;
        }

        public RestException(HttpStatusCode httpStatusCode, string message)
            : base(message)
        {
            HttpStatusCode = httpStatusCode;
        }

        public RestException(HttpStatusCode httpStatusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            HttpStatusCode = httpStatusCode;
        }

        public HttpStatusCode HttpStatusCode { get; }
    }

    public class RestSecurityException : RestException
    {
        public RestSecurityException(HttpStatusCode httpStatusCode) : base(httpStatusCode)
        {}

        public RestSecurityException(HttpStatusCode httpStatusCode, string message) : base(httpStatusCode, message)
        {}

        public RestSecurityException(HttpStatusCode httpStatusCode, string message, Exception innerException) : base(httpStatusCode, message, innerException)
        {}

        /// <summary>
        /// The message comes from error.Message, so a null error throws NullReferenceException.
        /// Only this constructor sets Error; the others leave it null.
        /// </summary>
        public RestSecurityException(HttpStatusCode httpStatusCode, Error error) : base(httpStatusCode, error.Message)
        {
            Error = error;
        }

        public Error Error { get; set; }
    }

    public class RefreshTokenInvalidException : RestSecurityException
    {
        public RefreshTokenInvalidException(HttpStatusCode httpStatusCode) : base(httpStatusCode)
        {
        }

        public RefreshTokenInvalidException(HttpStatusCode httpStatusCode, string message) : base(httpStatusCode, message)
        {
        }

        public RefreshTokenInvalidException(HttpStatusCode httpStatusCode, string message, Exception innerException) : base(httpStatusCode, message, innerException)
        {
        }
    }
}
