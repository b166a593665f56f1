using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces;
using Newtonsoft.Json;

namespace Express.Services.Data.Impl.Rest
{
    /// <summary>
    /// Represents the response.
    /// </summary>
    public class Response
    {
        /// <summary>
        /// Gets or sets the response type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ResponseType Type { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public Error Error { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this requet succeed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the request succeeded; otherwise, <c>false</c>.
        /// </value>
        public bool Succeed { get; set; }
    }

    /// <summary>
    /// Represents the fully loaded HTTP response with error or data flags.
    /// </summary>
    /// <typeparam name="TResult">The type of the value.</typeparam>
    /// <seealso cref="Response" />
    public class Response<TResult> : Response, IHasValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public TResult Value { get; set; }
        /// <summary>
        /// For value types HasValue is always true, since a value type never equals null.
        /// </summary>
        public bool HasValue => Value != null;
    }

    /// <summary>
    /// Adds an Etag to a plain response so callers can compare file versions.
    /// </summary>
    public class FileResponse:Response
    {
        public FileResponse() { }
        /// <summary>
        /// Copies only Type, Error and Succeed; Etag stays null until set by the caller.
        /// </summary>
        public FileResponse(Response response)
        {
            Type = response.Type;
            Error = response.Error;
            Succeed = response.Succeed;
        }
        /// <summary>
        /// Gets or sets the Etag.
        /// </summary>
        /// <value>
        /// The Etag.
        /// </value>
        public string Etag { get; set; }
    }
}
