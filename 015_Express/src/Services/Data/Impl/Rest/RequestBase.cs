using System.Threading;
using Express.Core.Services.Rest;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.Support;
using Serilog;
using Splat;
using System.Collections.Generic;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Data.Impl.Rest
{
    /// <summary>
    /// Base class for all requests.
    /// </summary>
    public abstract class RequestBase
    {
        /// <summary>
        /// When true, CheckIfLiveRequestsBlocked throws, so the request must be served without a
        /// live call.
        /// </summary>
        public bool ProcessOffline;
        /// <summary>
        /// Gets or sets the HTTP request headers.
        /// </summary>
        /// <value>
        /// The headers.
        /// </value>
        protected IDictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Gets or sets the headers provider service.
        /// </summary>
        /// <value>
        /// The headers provider service.
        /// </value>
        public IHeadersProviderService HeadersProviderService { get; set; }

        /// <summary>
        /// Gets or sets the token refresh service.
        /// </summary>
        /// <value>
        /// The token refresh service.
        /// </value>
        public ITokenRefreshService TokenRefreshService { get; set; }

        /// <summary>
        /// Gets or sets the serializer.
        /// </summary>
        /// <value>
        /// The serializer.
        /// </value>
        public ISerializer Serializer { get; set; }
		
        /// <summary>
        /// Used by commands to mirror a successful server change into the local database.
        /// </summary>
        public IDatabaseContextFactory DatabaseContextFactory { get; set; }
		
        /// <summary>
        /// Gets the base URL.
        /// </summary>
        /// <value>
        /// The base URL.
        /// </value>
        protected virtual string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;


        /// <summary>
        /// Read on every access of BaseUrl, so a configuration switch takes effect on the next
        /// request.
        /// </summary>
        public IConfigurationService ConfigurationService { get; set; }
        public IRestClientFactory RestClientFactory { get; set; }
        public IConnectivityService ConnectivityService { get; set; }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the cancellation token.
        /// </summary>
        /// <value>
        /// The cancellation token.
        /// </value>
        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Checks the connectivity to internet.
        /// </summary>
        /// <exception cref="NoConnectivityDataException"></exception>
        protected void CheckConnectivity()
        {
            // Returns silently when connected; otherwise the caller gets a
            // NoConnectivityDataException rather than a failed HTTP call.
            if (ConnectivityService.IsConnected) return;
            Logger.Warning("Request canceled. No network connectivity.");
            throw new NoConnectivityDataException();
        }

        /// <summary>
        /// Throws LiveRequestsForbiddenException when ProcessOffline is set, stopping a network
        /// call for requests flagged to stay offline.
        /// </summary>
        protected void CheckIfLiveRequestsBlocked()
        {
            if (!ProcessOffline) return;
            Logger.Warning("Request canceled. Live request blocked.");
            throw new LiveRequestsForbiddenException();
        }

        /// <summary>
        /// Handles a data exceptions and populates response object.
        /// </summary>
        /// <param name="exception">The data exception.</param>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        /// <exception cref="DataException"></exception>
        protected static Response HandleDataExceptions(DataException exception, Response response)
        {
            // Maps known data exceptions onto response.Error; any other exception is rethrown, so
            // callers only get a Response for these three kinds.
            if(exception is NoConnectivityDataException)
            {
                // Code "418" is the marker callers can use to tell a missing connection apart from
                // a server error.
                response.Error = new Error { Message = exception.Message, ErrorMessage=new ErrorMessage { Code = "418" } };
            }
            else if(exception is LiveRequestsForbiddenException)
            {
                response.Error = new Error { Message = exception.Message };
            }else if(exception is ServerDataException dataException)
            {
                // The full exception text and the HTTP status are kept so the server failure can
                // be diagnosed from the response alone.
                response.Error = new Error { Message = exception.ToString(), HttpStatusCode = dataException.HttpStatusCode };
            }
            else
            {
                // Rethrowing with "throw exception" resets the stack trace to this method.
                throw exception;
            }

            return response;
        }

        /// <summary>
        /// Populates the headers.
        /// </summary>
        protected void PopulateHeaders()
        {
            // Headers may be preset by a subclass; existing entries are kept and only overwritten
            // by key.
            if (Headers==null)
            {
                Headers = new Dictionary<string, string>();
            }

            // Which headers are added depends only on the marker interfaces the concrete request
            // implements.
            if (this is IDeviceIdRequest)
            {
                var deviceIdHeader = HeadersProviderService.GetDeviceIdHeader();
                Headers[deviceIdHeader.Key] = deviceIdHeader.Value;
            }

            if (this is ISecuredRequest)
            {
                var authHeader = HeadersProviderService.GetSecuredHeader();
                // With no token available the auth header is left out entirely rather than sent
                // with a null value.
                if (authHeader.Value != null)
                {
                    Headers[authHeader.Key] = authHeader.Value;
                }
            }

            if (this is IUserAgentRequest)
            {
                // Every user-agent header overwrites an existing entry with the same key, so the
                // provider's values win.
                var headers = HeadersProviderService.GetUserAgentHeaders();
                foreach (var uaHeader in headers)
                {
                    Headers[uaHeader.Key] = uaHeader.Value;
                }
            }
        }
    }
}
