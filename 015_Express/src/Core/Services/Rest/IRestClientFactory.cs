/*
 * Creates a REST client from a base URL and a cancellation token.
 */
using System.Threading;

namespace Express.Core.Services.Rest
{
    public interface IRestClientFactory
    {
        IRestClient CreateRestClient(string baseUrl, CancellationToken cancellationToken);
    }
}
