/*
 * Defines the data-layer exception family: an abstract DataException base and four concrete cases
 * for lost connectivity, forbidden live requests, server errors that keep the HTTP status, and
 * access denial. Each concrete case passes a fixed message to the base.
 */
using System;
using System.Net;
using Express.Core.Services.Rest;

namespace Express.Services.Data
{
    public abstract class DataException : Exception
    {
        protected DataException(string message) : base(message)
        {
        }

        protected DataException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class NoConnectivityDataException : DataException
    {
        public NoConnectivityDataException() : base("NoInternetCheckConnectivity")
        {
        }

        public NoConnectivityDataException(Exception inner) : base("NoInternetCheckConnectivity", inner)
        {
        }
    }

	public class LiveRequestsForbiddenException : DataException
	{
		public LiveRequestsForbiddenException() : base(string.Empty)
		{
		}
	}

    public class ServerDataException : DataException
    {
        public HttpStatusCode HttpStatusCode { get; }

		/// <summary>
		/// innerException must not be null, because its HttpStatusCode is read into the property
		/// right after the base constructor runs.
		/// </summary>
		public ServerDataException(RestException innerException) : base("Server error occurred", innerException)
		{
			HttpStatusCode = innerException.HttpStatusCode;
		}
	}

	public class SecurityDataException : DataException
	{
		public SecurityDataException(Exception innerException) : base("Access denied", innerException)
		{
		}
	}
}
