/*
 * Creates data contexts, optionally tied to a caller's CancellationTokenSource, and can cancel
 * them asynchronously.
 */
using Express.Core.Services.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Express.Services.Data
{
    public interface IDataContextManager
    {
        IDataContext CreateDataContext(CancellationTokenSource cancellationTokenSource = null);

        Task CancelAll();
    }
}
