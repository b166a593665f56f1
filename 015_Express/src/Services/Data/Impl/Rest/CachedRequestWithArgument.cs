/*
 * Cached request driven by an endpoint argument. The cache key adds the argument's endpoint to the
 * type name, so one request type used with different endpoints keeps separate cache entries. Live
 * mode sets the argument's Force flag before the shared mode handling in the base class runs.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class CachedRequestWithArgument<TArgument, TResult> : CachedRequest<TResult> where TArgument : IEndpointDefinition
    {
        private TArgument _argument;

        public override string CachedRequestKey => GetType().Name + Argument.Endpoint;

        protected CachedRequestWithArgument(TArgument argument, ICacheValidationService cacheValidationService) : base(cacheValidationService)
        {
            _argument = argument;
        }

        public override Task<Response<TResult>> GetDataAsync(CachedRequestMode mode)
        {
            if (mode == CachedRequestMode.Live)
            {
                var argument = Argument;
                argument.Force = true;
            }

            return base.GetDataAsync(mode);
        }

        /// <summary>
        /// Writes a result into the local cache through a read-write context without touching the
        /// validation service, so no expiry is recorded on this path.
        /// </summary>
        protected override async Task HandleRequestCore(TResult result)
        {
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                CancellationToken.ThrowIfCancellationRequested();
                await UpdateCacheCore(result, dataContext);
            }
        }

        /// <summary>
        /// Each read copies the request's current Headers onto the stored argument, so the argument
        /// always carries the headers present at that moment.
        /// </summary>
        protected TArgument Argument
        {
            get
            {
                _argument.Headers = Headers;
                return _argument;
            }
        }
    }
}
