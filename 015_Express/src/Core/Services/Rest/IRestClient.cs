/*
 * A disposable REST client bound to a settable base URL and a read-only cancellation token. It
 * offers three request overloads: one with a typed result, one with a plain Response, and one that
 * takes a target Stream and returns a FileResponse.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters;
using Express.Services.Data.Impl.Rest;

namespace Express.Core.Services.Rest
{
    public interface IRestClient : IDisposable
    {
        string BaseUrl { get; set; }

        CancellationToken CancellationToken { get; }

        Task<Response<TResult>> ExecuteRequestAsync<TResult>(IEndpointDefinition request);

        Task<Response> ExecuteRequestAsync(IEndpointDefinition request);

        Task<FileResponse> ExecuteRequestAsync(IEndpointDefinition request, Stream targetStream);
    }
}
