/*
 * Offline command carrying a typed argument. The sealed parameterless UpdateRequestCacheCore
 * forwards the stored argument to the typed overload that a subclass implements, so the base
 * class's ExecuteRequestAsync writes it locally.
 */
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class OfflineCommandRequest<TArgument> : OfflineCommandRequest
    {
        private TArgument _argument;

        protected abstract Task UpdateRequestCacheCore(TArgument data, IDatabaseContext databaseContext);

        public OfflineCommandRequest(TArgument argument)
        {
            _argument = argument;
        }

        protected TArgument Argument => _argument;

        protected sealed override async Task UpdateRequestCacheCore(IDatabaseContext databaseContext)
        {
            await this.UpdateRequestCacheCore(_argument, databaseContext);
        }
    }
}
