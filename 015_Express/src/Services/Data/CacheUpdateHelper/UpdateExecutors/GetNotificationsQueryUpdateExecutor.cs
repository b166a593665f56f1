/*
 * Refreshes cached notifications whenever a round needs it, with no authentication check, since it
 * derives directly from RequestUpdateExecutor.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetNotificationsQueryUpdateExecutor : RequestUpdateExecutor
    {
        /// <summary>
        /// The key comes from a notifications query built with default parameters and a null third
        /// argument.
        /// </summary>
        public override string RequestKey => new GetNotificationsQuery(new MobileNotificationsParams(), CacheValidationService, null).CachedRequestKey;

        public GetNotificationsQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext)
            : base(cacheValidationService, dataContext)
        {
        }

        public override async Task<bool> Update()
        {
            var result = await DataContext.MessagesService.GetNotifications(Impl.Rest.CachedRequestMode.BackendCached);

            // A false result here feeds the base class backoff.
            return result.Succeed;
        }
    }
}
