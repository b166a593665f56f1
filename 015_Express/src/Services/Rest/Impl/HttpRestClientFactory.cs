/*
 * Keeps the shared logger, platform provider, serializer, connectivity service and Instabug
 * service. It builds a new HttpRestClient for each base URL and cancellation token passed to
 * CreateRestClient.
 */
using System.Threading;
using Express.Interfaces;
using Express.Services.Support;
using Express.Core.Services.Rest;
using Serilog;

namespace Express.Services.Rest.Impl
{
    public class HttpRestClientFactory : IRestClientFactory
    {
        private readonly ILogger _logger;
        private readonly IPlatformProviderService _platformProvider;
        private readonly ISerializer _serializer;
        private readonly IConnectivityService _connectivityService;
        private readonly IInstabugService _instabugService;

        public HttpRestClientFactory(ILogger logger, IPlatformProviderService platformProvider, ISerializer serializator, IConnectivityService connectivityService, IInstabugService instabugService)
        {
            _logger = logger;
            _platformProvider = platformProvider;
            _serializer = serializator;
            _connectivityService = connectivityService;
            _instabugService = instabugService;
        }

        /// <summary>
        /// Each call creates a separate client. The dependencies are shared across all clients,
        /// while the URL and token belong to that client only.
        /// </summary>
        public IRestClient CreateRestClient(string baseUrl, CancellationToken cancellationToken)
        {
            return new HttpRestClient(baseUrl, cancellationToken, _logger, _platformProvider, _serializer, _connectivityService, _instabugService);
        }
    }
}
