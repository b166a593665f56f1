/*
 * Lets callers set a cancellation token and a callback that receives a RunningTask.
 */
using System;
using System.Threading;

namespace Express.Services.Data
{
    public interface ICancellableDataService
    {
        CancellationToken CancellationToken { get; set; }

        Action<RunningTask> OperationExecutedCallback { get; set; }
    }
}
