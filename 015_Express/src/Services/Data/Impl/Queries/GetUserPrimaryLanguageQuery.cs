using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Reads the user's primary language and keeps it in the local store.
    /// </summary>
    public class GetUserPrimaryLanguageQuery : CachedRequestWithArgument<GetUserPrimaryLanguageParams, UserPrimaryLanguage>, ISecuredRequest
    {
        /// <summary>
        /// Caches the expiration interval in minutes.
        /// </summary>
        protected override int CacheExpirationIntervalInMinutes => int.MaxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetUserPrimaryLanguageQuery"/> class.
        /// </summary>
        /// <param name="paramaters">The paramaters.</param>
        /// <param name="cachedValidationService">The cached validation service.</param>
        public GetUserPrimaryLanguageQuery(GetUserPrimaryLanguageParams paramaters, ICacheValidationService cachedValidationService)
            : base(paramaters, cachedValidationService)
        {
        }

        /// <summary>
        /// Executes the request core.
        /// </summary>
        /// <param name="restClient">The rest client.</param>
        protected override async Task<Response<UserPrimaryLanguage>> ExecuteRequestCore(IRestClient restClient)
        {
            // The API returns a bare PrimaryLanguage enum value, not an object.
            var response = await restClient.ExecuteRequestAsync<MobileApi.Dto.Parameters.ApplicationProfile.Enums.PrimaryLanguage>(Argument);

            // The enum is wrapped in a UserPrimaryLanguage even when the call fails, so Value is
            // never null here. On failure it holds the enum's default value.
            return new Response<UserPrimaryLanguage>
            {
                Value = new UserPrimaryLanguage(response.Value),
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        /// <summary>
        /// Gets the cached data core.
        /// </summary>
        /// <param name="databaseContext">The database context.</param>
        protected override async Task<UserPrimaryLanguage> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Reads the single stored language record.
            return await databaseContext.DatabaseService.GetUserPrimaryLanguage();
        }

        /// <summary>
        /// Updates the cache core.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="databaseContext">The database context.</param>
        protected override async Task UpdateCacheCore(UserPrimaryLanguage data, IDatabaseContext databaseContext)
        {
            // Replaces the stored language with the live value.
            await databaseContext.DatabaseService.SaveUserPrimaryLanguage(data);
        }
    }
}
