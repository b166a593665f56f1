using System.Threading.Tasks;
using Express.Extensions;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
    using System;

    using Express.Core.Services.Rest;
    using Express.Interfaces;

    using MobileApi.Dto.Interfaces.Lookup;
    using MobileApi.Dto.Parameters.Lookup;
    
    /// <summary>
    /// Represents the lookup service.
    /// </summary>
    /// <seealso cref="Express.Services.Data.Impl.Rest.DataServiceBase" />
    /// <seealso cref="Express.Interfaces.ILookupService" />
    public class LookupService : DataServiceBase, ILookupService
    {
        /// <summary>
        /// Shared with the cached queries so that they can check whether stored lookup data is
        /// still current.
        /// </summary>
        private readonly ICacheValidationService cachedValidationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupService" /> class.
        /// </summary>
        /// <param name="headersProviderService">The headers header provider service.</param>
        /// <param name="tokenRefreshService">The token refresh service.</param>
        /// <param name="secureStoreService">The secure store service.</param>
        /// <param name="serializer">The serializer.</param>
        /// <param name="databaseContextFactory">The database context factory.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="restClientFactory">The rest client factory.</param>
        /// <param name="connectivityService">The connectivity service.</param>
        /// <param name="logger">The logger.</param>
        public LookupService(IHeadersProviderService headersProviderService, ITokenRefreshService tokenRefreshService, ISecureStoreService secureStoreService, ISerializer serializer, IDatabaseContextFactory databaseContextFactory, IConfigurationService configurationService, IRestClientFactory restClientFactory, IConnectivityService connectivityService, ILogger logger, IFileCache fileCache, ICacheValidationService cachedValidationService)
            : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            this.cachedValidationService = cachedValidationService;
        }

        /// <summary>
        /// Gets the list of countries.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>The list of countries.</returns>
        public async Task<Response<ICountryResponse>> GetCountries(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            // Countries take no filter, so every call builds the same empty parameter set.
            var parameters = new CountriesParams();
            var query = new GetCountriesQuery(parameters, cachedValidationService);
            // Unlike the other lists here, this goes through the cached path. The default mode is
            // Cached rather than Auto, so callers get stored data unless they ask for another
            // mode.
            return await ExecuteCachedRequestAsync(query, mode);
        }

        /// <summary>
        /// Gets the list of states by countryId.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>The list of states by countryId.</returns>
        public async Task<Response<IStateResponse>> GetStates(int countryId, CachedRequestMode mode = CachedRequestMode.Cached)
        {
            // CountryId is the only field set. States for different countries are therefore
            // requested with different parameters.
            var parameters = new StateParams { CountryId = countryId };
            var query = new GetStatesQuery(parameters, cachedValidationService);
            // Cached like the countries, and also defaults to Cached mode.
            return await ExecuteCachedRequestAsync(query, mode);
        }
        
        /// <summary>
        /// Gets the reference source list.
        /// </summary>
        /// <returns>The reference source list.</returns>
        public async Task<Response<IReferralSourceResponse>> GetReferalSource()
        {
            var parameters = new ReferralSourcesParams();
            var request = new GetReferralsQuery(parameters);
            // Referral sources skip the cache, so every call is a network request and needs
            // connectivity.
            return await ExecuteRequestAsync(request);
        }
        
        /// <summary>
        /// Gets the reference type list.
        /// </summary>
        /// <returns>The reference type list.</returns>
        public async Task<Response<IReferenceTypeResponse>> GetReferencesType()
        {
            var parameters = new ReferenceTypesParams();
            var request = new GetReferencesTypeQuery(parameters);
            // Not cached: each call issues a fresh request.
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// Gets the certificate list.
        /// </summary>
        /// <returns>The certificate list.</returns>
        public async Task<Response<ICertificateResponse>> GetCertificates()
        {
            var parameters = new CertificatesParams();
            var request = new GetCertificateTypeQuery(parameters);
            // Not cached: each call issues a fresh request.
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// Gets the degree list.
        /// </summary>
        /// <returns>The degree list.</returns>
        public async Task<Response<IDegreeResponse>> GetDegrees()
        {
            var parameters = new DegreesParams();
            var request = new GetDegreesTypeQuery(parameters);
            // Not cached, unlike countries and states, even though this is also lookup data.
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// Gets the major studies subject lists.
        /// </summary>
        /// <returns>The major studies subject lists.</returns>
        public async Task<Response<IMajorStudiesSubjectResponse>> GetMajorStudiesSubjects()
        {
            var parameters = new MajorStudiesSubjectsParams();
            var request = new GetMajorStudiesSubjectsTypeQuery(parameters);
            // Not cached: each call issues a fresh request.
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// Gets the skill trade license lists.
        /// </summary>
        /// <returns>The skill trade license lists.</returns>
        public async Task<Response<ISkillTradeLicenseResponse>> GetSkillTradeLicenses()
        {
            var parameters = new SkillTradeLicencesParams();
            var request = new GetSkillTradeLicesesTypeQuery(parameters);
            // Not cached: each call issues a fresh request.
            return await ExecuteRequestAsync(request);
        }
    }
}
