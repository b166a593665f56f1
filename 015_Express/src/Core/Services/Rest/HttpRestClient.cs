/*
 * Sends requests described by IEndpointDefinition to BaseUrl and turns each outcome into Response,
 * Response<TResult> or FileResponse. Each ExecuteRequestAsync overload first checks the disposed
 * flag. It then calls Prepare for a request GUID, start time and log entry, builds the message
 * with InitializeMessage and sends it with the shared CancellationToken. Non-success codes become
 * errors through PrepareError and exceptions go to HandleError. A finally block logs the response,
 * reports it to Instabug and disposes it. Both PrepareError and HandleError can throw.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Interfaces;
using Express.Logging;
using Express.MobileApi.Dto.Errors;
using Express.Models;
using Express.Models.Shared;
using Express.Models.ValueObjects;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Auth;
using Express.MobileApi.Dto.Parameters.ResumeBuilder;
using Express.MobileApi.Dto.Parameters.ResumeParser;
using Express.Services.Config;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Newtonsoft.Json;
using Serilog;
using ErrorMessage = Express.Services.Data.Impl.Rest.ErrorMessage;
using Response = Express.Services.Data.Impl.Rest.Response;
using HttpMethod = Express.MobileApi.Dto.Parameters.HttpMethod;

namespace Express.Core.Services.Rest
{
    public class HttpRestClient : IRestClient, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IPlatformProviderService _platformProvider;
        private readonly ISerializer _serializer;
        private readonly IConnectivityService _connectivityService;
        private readonly IInstabugService _instabugService;
        /// <summary>
        /// Set only by Dispose. Each ExecuteRequestAsync overload checks it first.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Both content types apply only to request bodies, and GET requests carry no body.
        /// </summary>
        private const string JsonContentType = "application/json";
        private const string MediaContentType = "multipart/form-data";

        /// <summary>
        /// The token is fixed for the client's lifetime and is passed to every SendAsync.
        /// Cancelling it cancels all in-flight requests of this instance and makes later ones fail
        /// at once.
        /// </summary>
        public HttpRestClient(string baseUrl, CancellationToken cancellationToken, ILogger logger, IPlatformProviderService platformProvider,
            ISerializer serializer, IConnectivityService connectivityService, IInstabugService instabugService)
        {
            _logger = logger;
            _platformProvider = platformProvider;
            _serializer = serializer;
            _connectivityService = connectivityService;
            _instabugService = instabugService;
            BaseUrl = baseUrl;
            CancellationToken = cancellationToken;
        }

        public string BaseUrl { get; set; }
        public CancellationToken CancellationToken { get; }

        /// <summary>
        /// Returns the body deserialized as TResult on a 200-299 status. Any other status gives
        /// Succeed false with the built Error, and a 409 also fills Value from the body.
        /// Exceptions, including one from Deserialize, pass through HandleError.
        /// </summary>
        public virtual async Task<Response<TResult>> ExecuteRequestAsync<TResult>(IEndpointDefinition httpRequest)
        {
            ThrowIfDisposed();
            // The HttpClient is requested from the platform provider on every call, and this class
            // never disposes it.
            var httpClient = _platformProvider.GetHttpClient(BaseUrl);

            // Prepare sets responseString to empty, so the finally block can log even when no body
            // was read.
            Prepare(httpRequest, out var requestGuid, out var responseString, out var startTime);

            using (var requestMessage = new HttpRequestMessage())
            {
                InitializeMessage(requestMessage, httpRequest, JsonContentType);
                HttpResponseMessage responseMessage = null;

                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage, CancellationToken);
                    responseString = await responseMessage.Content.ReadAsStringAsync();

                    if (!responseMessage.IsSuccessStatusCode)
                    {
                        LogResponse(requestGuid, startTime, responseMessage, responseString);
                        LogInstabugNetworkRequest(httpRequest, responseMessage);
                        // On a 401, PrepareError throws RestSecurityException here. The catch
                        // below hands it to HandleError, which matches none of its cases, logs it
                        // as unhandled and throws it on.
                        var depResponse = ErrorResponse<TResult>(responseMessage, responseString, httpRequest.HttpMethod, httpRequest.Endpoint);
                        if (responseMessage.StatusCode == HttpStatusCode.Conflict)
                        {
                            depResponse.Value = _serializer.Deserialize<TResult>(responseString);
                        }
                        return depResponse;
                    }

                    var depValue = _serializer.Deserialize<TResult>(responseString);

                    return new Response<TResult>
                    {
                        Value = depValue,
                        Type = ResponseType.Live,
                        Succeed = true
                    };
                }
                catch (Exception e)
                {
                    // HandleError either throws or returns a plain Response, whose fields are
                    // copied into a Response<TResult>.
                    var plainResponse = HandleError(e, httpRequest, out responseString);
                    return new Response<TResult>
                    {
                        Type = plainResponse.Type,
                        Succeed = plainResponse.Succeed,
                        Error = plainResponse.Error
                    };
                }
                finally
                {
                    // Runs on every exit from the try. responseMessage is null when SendAsync
                    // threw, which LogResponse reports as "Not known" and Instabug as status 0.
                    // LogInstabugNetworkRequest is async void, so this call does not wait for it
                    // to finish.
                    LogResponse(requestGuid, startTime, responseMessage, responseString);
                    LogInstabugNetworkRequest(httpRequest, responseMessage);
                    responseMessage?.Dispose();
                }
            }
        }

        /// <summary>
        /// Follows the same flow but reads no value. Success returns Succeed true with Type Live,
        /// and a non-success status returns the failed Response. HandleError's return value is
        /// passed back as is.
        /// </summary>
        public virtual async Task<Response> ExecuteRequestAsync(IEndpointDefinition httpRequest)
        {
            ThrowIfDisposed();
            var httpClient = _platformProvider.GetHttpClient(BaseUrl);

            Prepare(httpRequest, out var requestGuid, out var responseString, out var startTime);

            using (var requestMessage = new HttpRequestMessage())
            {
                InitializeMessage(requestMessage, httpRequest, JsonContentType);
                HttpResponseMessage responseMessage = null;

                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage, CancellationToken);
                    responseString = await responseMessage.Content.ReadAsStringAsync();

                    if (!responseMessage.IsSuccessStatusCode)
                    {
                        return ErrorResponse(responseMessage, responseString, httpRequest.HttpMethod, httpRequest.Endpoint);
                    }

                    return new Response
                    {
                        Type = ResponseType.Live,
                        Succeed = true
                    };
                }
                catch (Exception e)
                {
                    return HandleError(e, httpRequest, out responseString);
                }
                finally
                {
                    LogResponse(requestGuid, startTime, responseMessage, responseString);
                    LogInstabugNetworkRequest(httpRequest, responseMessage);
                    responseMessage?.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies the body into targetStream, which the caller owns; it is neither rewound nor
        /// disposed here. On success the result carries the ETag value, or null when the header is
        /// absent. On failure the body is read as text for the error and the log.
        /// </summary>
        public async Task<FileResponse> ExecuteRequestAsync(IEndpointDefinition httpRequest, Stream targetStream)
        {
            ThrowIfDisposed();
            _logger.Information("Making {0} request to address: {1}{2}", httpRequest.HttpMethod, BaseUrl, httpRequest.Endpoint);
            var httpClient = _platformProvider.GetHttpClient(BaseUrl);

            Prepare(httpRequest, out var requestGuid, out var responseString, out var startTime);

            using (var requestMessage = new HttpRequestMessage())
            {
                // The Accept header asks for raw bytes. multipart/form-data is set only when the
                // method is not GET.
                InitializeMessage(requestMessage, httpRequest, MediaContentType);
                requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/octet-stream"));
                HttpResponseMessage responseMessage = null;

                try
                {
                    // With the default completion option, the whole response is buffered before
                    // SendAsync returns, so the copy below reads from that buffer.
                    responseMessage = await httpClient.SendAsync(requestMessage, CancellationToken);

                    if (!responseMessage.IsSuccessStatusCode)
                    {
                        responseString = await responseMessage.Content.ReadAsStringAsync();
                        return new FileResponse(ErrorResponse(responseMessage, responseString, httpRequest.HttpMethod, httpRequest.Endpoint));
                    }

                    // The placeholder replaces the binary body in the log written by the finally
                    // block.
                    responseString = "Binary data not included in the log";

                    using (var responseStream = await responseMessage.Content.ReadAsStreamAsync())
                    {
                        await responseStream.CopyToAsync(targetStream);
                    }

                    return new FileResponse
                    {
                        Succeed = true,
                        Type = ResponseType.Live,
                        Etag = responseMessage.Headers.ETag?.Tag
                    };
                }
                catch (Exception e)
                {
                    // The Response returned for a cancellation while offline is wrapped in a
                    // FileResponse.
                    return new FileResponse(HandleError(e, httpRequest, out responseString));
                }
                finally
                {
                    LogResponse(requestGuid, startTime, responseMessage, responseString);
                    LogInstabugNetworkRequest(httpRequest, responseMessage);
                    responseMessage?.Dispose();
                }
            }
        }

        /// <summary>
        /// Throws in every case but one. TimeoutException, or an HttpRequestException wrapping a
        /// WebException with status Timeout, becomes a 408 RestException. An HttpRequestException
        /// wrapping ConnectFailure becomes NoConnectivityDataException. Other WebException,
        /// HttpRequestException and SerializationException cases become status-0 RestExceptions.
        /// TaskCanceledException throws 408 on a supported network and otherwise returns a failed
        /// Response. Any other type is logged and rethrown.
        /// </summary>
        private Response HandleError(Exception exception, IEndpointDefinition httpRequest, out string responseString)
        {
            if (exception is TimeoutException)
            {
                throw PrepareExceptionToThrow(out responseString, exception, HttpStatusCode.RequestTimeout);
            }

            if (exception is WebException)
            {
                throw PrepareExceptionToThrow(out responseString, exception);
            }

            if (exception is HttpRequestException)
            {
                var webException = exception.InnerException as WebException;
                if (webException != null && webException.Status == WebExceptionStatus.Timeout)
                {
                    throw PrepareExceptionToThrow(out responseString, webException, HttpStatusCode.RequestTimeout);
                }

                var webExceptionEx = exception.InnerException as WebException;
                if (webExceptionEx != null && webExceptionEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    // This path leaves responseString unchanged, so the finally block logs the
                    // empty string set by Prepare when SendAsync itself failed.
                    throw new NoConnectivityDataException(webExceptionEx);
                }

                throw PrepareExceptionToThrow(out responseString, exception);
            }

            if (exception is SerializationException)
            {
                throw PrepareExceptionToThrow(out responseString, exception);
            }

            // HttpClient reports both token cancellation and its own timeout as
            // TaskCanceledException, so the network check decides between a thrown 408 and a
            // returned failed Response.
            if (exception is TaskCanceledException)
            {
                responseString = exception.Message;
                if (_connectivityService.IsConnectedToSupportedNetwork())
                {
                    throw new RestException(HttpStatusCode.RequestTimeout, "HttpRequestException Timeout", exception);
                }

                return new Response
                {
                    Type = ResponseType.Live,
                    Succeed = false,
                    Error = new Error
                    {
                        Message = responseString,
                        Endpoint = httpRequest.Endpoint,
                        ErrorMessage = new ErrorMessage {Code = "42"}
                    }
                };
            }

            _logger.Error("Unhandled HTTP client's error. " + exception.Message);
            // Rethrows the same object, so callers catch the original type, such as
            // RestSecurityException from PrepareError.
            throw exception;
        }

        /// <summary>
        /// Sets the out string to the exception message for the log and returns the RestException
        /// for the caller to throw. The default code is (HttpStatusCode)0, and the message is the
        /// exception's type name, e.g. "WebException".
        /// </summary>
        private static RestException PrepareExceptionToThrow(out string responseString, Exception e, HttpStatusCode code = default(HttpStatusCode))
        {
            responseString = e.Message;
            return new RestException(code, e.GetType().Name, e);
        }

        /// <summary>
        /// startTime is in DateTime.Now ticks of 100 ns, which LogResponse turns into seconds.
        /// </summary>
        private void Prepare(IEndpointDefinition httpRequest, out string requestGuid, out string message, out long startTime)
        {
            requestGuid = Guid.NewGuid().ToString();
            message = string.Empty;
            startTime = DateTime.Now.Ticks;
            LogRequest(requestGuid, httpRequest);
        }

        private void LogRequest(string requestGuid, IEndpointDefinition httpRequest)
        {
            _logger.Information("[" + requestGuid + "] Making " + httpRequest.ToString(BaseUrl, _serializer));
        }

        /// <summary>
        /// Elapsed seconds are the tick difference divided by 10,000,000, so 15,000,000 ticks log
        /// as 1.5s. The body is cut to its first 5000 characters, and a null responseString would
        /// throw here.
        /// </summary>
        private void LogResponse(string requestGuid, long startTime, HttpResponseMessage responseMessage, string responseString)
        {
            var statusCode = responseMessage?.StatusCode == null ? "Not known" : responseMessage.StatusCode.ToString();
            var messageToLog = $"[{requestGuid}] Response with status code {statusCode}. Time {(DateTime.Now.Ticks - startTime)/ 10000000.0}s\n"
                + $"Content: \n{responseString.Substring(0, Math.Min(responseString.Length, 5000))}";

            _logger.Information(messageToLog);
        }

        /// <summary>
        /// Being async void, it cannot be awaited, and its own try/catch sends every failure to the
        /// log. The reported URL matches the request URI and the body is the endpoint's masked
        /// content. A missing response gives an empty body and status 0.
        /// </summary>
        private async void LogInstabugNetworkRequest(IEndpointDefinition httpRequest, HttpResponseMessage responseMessage)
        {
            try
            {
                if (_instabugService.IsInitialized)
                {
                    var url = BaseUrl + "/" + httpRequest.Endpoint;
                    var method = Enum.GetName(typeof(HttpMethod), httpRequest.HttpMethod);
                    var requestBody = httpRequest.GetMaskedRequestContent(_serializer);
                    var responseBody = responseMessage != null ? await responseMessage.Content.ReadAsStringAsync() : string.Empty;
                    var statusCode = responseMessage?.StatusCode ?? 0;
                    _instabugService.LogNetworkRequest(url, method, requestBody, responseBody, (int)statusCode);
                }
                else
                {
                    _logger.Information("Instabug service not yet initialized. Cannot log Instabug network request at this time.\n\t" + BaseUrl + "/" + httpRequest.Endpoint);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to log an Instabug network request. Error Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Only sets the flag and releases nothing. Later ExecuteRequestAsync calls throw
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
        }
        private void ThrowIfDisposed()
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
        }
        private Response<TResult> ErrorResponse<TResult>(HttpResponseMessage response, string content, HttpMethod httpMethod, string endpoint)
        {
            var error = PrepareError(response, content, httpMethod, endpoint);
            return new Response<TResult>
            {
                Succeed = false,
                Error = error
            };
        }

        private Response ErrorResponse(HttpResponseMessage response, string content, HttpMethod httpMethod, string endpoint)
        {
            var error = PrepareError(response, content, httpMethod, endpoint);
            return new Response
            {
                Succeed = false,
                Error = error
            };
        }

        /// <summary>
        /// Fills the Error with the raw body, method, endpoint, status, a readable message and the
        /// parsed ErrorMessage. For a 401 it throws RestSecurityException instead of returning,
        /// which affects both ErrorResponse overloads.
        /// </summary>
        private Error PrepareError(HttpResponseMessage response, string content, HttpMethod httpMethod, string endpoint)
        {
            var message = GetErrorMessage(response, content);
            var error = new Error
            {
                Message = message,
                Content = content,
                HttpMethod = httpMethod,
                Endpoint = endpoint,
                ErrorMessage = DeserializeErrorMessage(content),
                HttpStatusCode = response.StatusCode
            };

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new RestSecurityException(response.StatusCode, error);
            }

            return error;
        }

        /// <summary>
        /// A body the serializer rejects is logged as a warning and yields null, so a bad error
        /// body does not stop the error response.
        /// </summary>
        private IErrorMessage DeserializeErrorMessage(string content)
        {
            try
            {
                return _serializer.Deserialize<ErrorMessage>(content);
            }
            catch (Exception)
            {
                _logger.Warning("Can't deserialize ErrorMessage from " + content);
                return null;
            }
        }

        /// <summary>
        /// A 409 gets a fixed message without the body. Other codes use the enum name: a 404 with
        /// body {} gives "NotFound\nResponse content: {}". A code of 0 prints as "0" and becomes
        /// "Unknown error".
        /// </summary>
        private static string GetErrorMessage(HttpResponseMessage response, string content)
        {
            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                return "Request finished with Conflict";
            }

            var message = response.StatusCode.ToString() != "0"
                ? response.StatusCode.ToString()
                : "Unknown error";

            return BuildErrorMessage(message, content);
        }

        private static string BuildErrorMessage(string message, string content)
        {
            return string.IsNullOrEmpty(content)
                ? message
                : message + "\nResponse content: " + content;
        }

        /// <summary>
        /// The URI is BaseUrl, a slash and Endpoint. Non-GET requests get the whole endpoint
        /// definition serialized as the body, and the given type replaces StringContent's default
        /// text/plain with no charset.
        /// </summary>
        private void InitializeMessage(HttpRequestMessage message, IEndpointDefinition httpRequest, string contentType)
        {
            message.Method = httpRequest.HttpMethod.ConvertToHttp();
            message.RequestUri = new Uri(BaseUrl + "/" + httpRequest.Endpoint);

            foreach (var header in httpRequest.Headers)
            {
                // Headers.Add rejects content header names such as Content-Type.
                message.Headers.Add(header.Key, header.Value);
            }

            if (httpRequest.HttpMethod != HttpMethod.Get)
            {
                message.Content = new StringContent(_serializer.Serialize(httpRequest));
                message.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            }
        }
    }
}
