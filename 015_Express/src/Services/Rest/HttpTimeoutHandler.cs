using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Express.Services.Rest
{
    /// <summary>
    /// Imposes a fixed 200-second limit and turns timeouts into TimeoutException, keeping caller
    /// cancellation distinct.
    /// </summary>
    public class HttpTimeoutHandler : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Linking to the caller's token keeps its cancellation working alongside the local
            // timeout.
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                cts.CancelAfter(TimeSpan.FromSeconds(200));
                try
                {
                    return await base.SendAsync(request, cts.Token);
                }
                catch (OperationCanceledException ex) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new TimeoutException("TimeoutException from the OperationCanceledException mechanism.", ex);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (HttpRequestException ex)
                {
                    //in case of issues on emulator https://xamarin.github.io/bugzilla-archives/19/19259/bug.html to try use https://forums.xamarin.com/discussion/30483/httpclient-time-out-on-android-emulator
                    //from https://forums.xamarin.com/discussion/134003/is-300-seconds-a-hard-limit-on-xamarin-httpclient-timeout
                    //If the server is not available or the hostname is wrong (server not reachable),
                    //WebException with WebExceptionStatus.Timeout will be thrown after the time specified in HttpClient.Timeout has passed.
                    //If the server is available and responds with timeout, WebException is thrown with WebExceptionStatus.ProtocolError.
                    //See: https://developer.xamarin.com/guides/cross-platform/application_fundamentals/http_stack/
                    // ^ If you are consuming an OData service with this, the service itself may generate a timeout response,
                    // and the OData client library would wrap the HTTP error into its own exception, which requires further inspection of the
                    // actual cause of the exception to determine whether or not it was actually the result of a server timeout.

                    if (ex.InnerException is WebException webException)
                    {
                        if (webException.Status == WebExceptionStatus.Timeout)
                        {
                            throw new TimeoutException("TimeoutException from the HttpRequestException. Server not reached.", ex);
                        }

                        if (webException.Status == WebExceptionStatus.ProtocolError)
                        {
                            if (webException.Response is HttpWebResponse response)
                            {
                                if (response.StatusCode == HttpStatusCode.RequestTimeout)
                                {
                                    throw new TimeoutException("TimeoutException from the HttpRequestException. Server responded with 408 Request Timeout.", ex);
                                }
                            }
                        }
                    }
                    // Any other HTTP failure, including protocol errors with a different status,
                    // is rethrown unchanged.
                    throw;
                }
            }
        }
    }
}
