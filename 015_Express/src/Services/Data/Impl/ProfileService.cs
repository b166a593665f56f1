/*
 * Exposes the application-profile reads and writes as thin async wrappers over the request runners
 * inherited from DataServiceBase. Most reads build a query around a new, empty parameter object
 * plus the shared cache validation service, then hand it with the caller's CachedRequestMode to
 * ExecuteCachedRequestAsync. Writes wrap the caller's parameters in a command or query object and
 * run it through ExecuteRequestAsync. The only state is that injected service. The only side
 * effect outside the runners is setting the UI culture after the primary language is read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Helpers;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Models.ApplicationProfile;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
    /// <summary>
    /// All constructor dependencies except the cache validation service go straight to
    /// DataServiceBase.
    /// </summary>
    public class ProfileService : DataServiceBase, IProfileService
    {
        /// <summary>
        /// Given to each query run through ExecuteCachedRequestAsync; the plain-runner reads and
        /// all writes are built without it.
        /// </summary>
        private readonly ICacheValidationService _cacheValidationService;

        public ProfileService(
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache,
            ICacheValidationService cacheValidationService
        ) : base(
                headersProviderService,
                tokenRefreshService,
                secureStoreService,
                serializer,
                databaseContextFactory,
                configurationService,
                restClientFactory,
                connectivityService,
                logger,
                fileCache)
        {
            _cacheValidationService = cacheValidationService;
        }

        private string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;

        /// <summary>
        /// Defaults to Auto, and the query's parameters are empty, so only the mode varies between
        /// calls. Reads of work history, high-school status, references and education history share
        /// this default, while the other mode-taking reads default to Cached.
        /// </summary>
        public async Task<Response<ISections>> GetSections(CachedRequestMode mode = CachedRequestMode.Auto)
        {

            return await ExecuteCachedRequestAsync(new GetProfileSectionsQuery(
                new GetSectionsParams(),
                _cacheValidationService), mode);

        }

        /// <summary>
        /// Uses ExecuteRequestAsync with no mode and no cache validation service, unlike
        /// GetSections; UpdateCachedSections below is its write counterpart through the same
        /// runner.
        /// </summary>
        public async Task<Response<ISections>> GetCachedSections()
        {
            return await ExecuteRequestAsync(new GetProfileSectionsCachedQuery());
        }

        public async Task<Response> UpdateCachedSections(ISections sections)
        {
            return await ExecuteRequestAsync(new UpdateSectionsCachedQuery(sections));
        }


        /// <summary>
        /// Defaults to Cached, so a caller that needs a different policy must pass the mode
        /// explicitly.
        /// </summary>
        public async Task<Response<IPersonalInformation>> GetPersonalInformation(CachedRequestMode mode = CachedRequestMode.Cached)
        {

            return await ExecuteCachedRequestAsync(new GetPersonalInformationQuery(
                new GetProfileParams(),
                _cacheValidationService), mode);
        }

        public async Task<Response> SavePersonalInformation(PersonalInformationParams personalInformationParams)
        {
            return await ExecuteRequestAsync(new SavePersonalInformationCommand(personalInformationParams));
        }

        public async Task<Response> SavePreferredContactMethod(PreferredCommunicationChannelParams preferredContactParams)
        {
            return await ExecuteRequestAsync(new UpdatePreferredCommunicationChannelCommand(preferredContactParams));
        }

        public async Task<Response<IPreferredCommunicationChannel>> GetPreferredContactMethod(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await ExecuteCachedRequestAsync(new GetPreferredCommunicationChannelQuery(
                new GetPreferredCommunicationChannelParams(), 
                _cacheValidationService), mode);
        }

        /// <summary>
        /// Returns IEnumerable&lt;IWorkHistory&gt;, as does RemoveWorkHistoryMethod, while save and
        /// update return a single IWorkHistoryResponse, so only a removal hands back a list.
        /// </summary>
        public async Task<Response<IEnumerable<IWorkHistory>>> GetWorkHistory(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            return await ExecuteCachedRequestAsync(new GetWorkHistoryQuery(
                new GetWorkHistoriesParams(), 
                _cacheValidationService), mode);
        }

        public async Task<Response<IWorkHistoryResponse>> SaveWorkHistoryMethod(CreateWorkHistoryParams workHistoryParams)
        {
            return await ExecuteRequestAsync(new SaveWorkHistoryCommand(workHistoryParams));
        }
        public async Task<Response<IEnumerable<IWorkHistory>>> RemoveWorkHistoryMethod(RemoveWorkHistoryParams workHistoryParams)
        {
            return await ExecuteRequestAsync(new RemoveWorkHistoryCommand(workHistoryParams));
        }

        public async Task<Response<IWorkHistoryResponse>> UpdateWorkHistoryMethod(UpdateWorkHistoryParams workHistoryParams)
        {
            return await ExecuteRequestAsync(new UpdateWorkHistoryCommand(workHistoryParams));
        }
        /// <summary>
        /// Defaults to Auto; SaveHighSchoolCompletionMethod returns a Response with no value, so
        /// the status after a save is seen again only through this read.
        /// </summary>
        public async Task<Response<ICompletedHighSchool>> GetHighSchoolCompletionStatus(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            return await ExecuteCachedRequestAsync(new GetHighSchoolStatusQuery(
                new GetCompletedHighSchoolParams(),
                _cacheValidationService), mode);
        }

        public async Task<Response> SaveHighSchoolCompletionMethod(CompletedHighSchoolParams highschoolCompletionParams)
        {
            return await ExecuteRequestAsync(new SaveHighSchoolCompletionCommand(highschoolCompletionParams));
        }


        /// <summary>
        /// Defaults to Cached. Two writes take the same AgreementParams, but UpdateAgreementsMethod
        /// runs UpdateAgreementCommand and SaveAgreementsForFutureSynchronization runs
        /// SaveAgreementsParamsCommand, so they are not interchangeable.
        /// </summary>
        public async Task<Response<IAgreement>> GetAgreementsMethod(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await ExecuteCachedRequestAsync(new GetAgreementsQuery(
                new GetAgreementParams(), _cacheValidationService), mode);
        }

        public async Task<Response> UpdateAgreementsMethod(AgreementParams agreementParams)
        {
            return await ExecuteRequestAsync(new UpdateAgreementCommand(agreementParams));
        }

        public async Task<Response> SaveAgreementsForFutureSynchronization(AgreementParams agreementParams)
        {
            return await ExecuteRequestAsync(new SaveAgreementsParamsCommand(agreementParams));
        }

        /// <summary>
        /// Defaults to Auto; save and update return the single IReference, while
        /// DeleteReferenceMethod returns the whole IEnumerable&lt;IReference&gt;.
        /// </summary>
        public async Task<Response<IEnumerable<IReference>>> GetReferencesMethod(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            return await ExecuteCachedRequestAsync(new GetReferencesQuery(
                new GetWorkReferencesParams(),
                _cacheValidationService), mode);
        }

        public async Task<Response<IReference>> SaveReferenceMethod(CreateReferenceParams referenceParams)
        {
            return await ExecuteRequestAsync(new SaveReferenceCommand(referenceParams));
        }

        public async Task<Response<IReference>> UpdateReferenceMethod(UpdateReferenceParams referenceParams)
        {
            return await ExecuteRequestAsync(new UpdateReferenceCommand(referenceParams));
        }
        public async Task<Response<IEnumerable<IReference>>> DeleteReferenceMethod(RemoveReferenceParams referenceParams)
        {
            return await ExecuteRequestAsync(new DeleteReferenceCommand(referenceParams));
        }
        /// <summary>
        /// Availability and the separate list of dates have their own queries and commands;
        /// UpdateAvailabilityMethod returns an IAvailability, while SaveDatesAvailable returns a
        /// Response with no value.
        /// </summary>
        public async Task<Response<IAvailability>> GetAvailabilityMethod(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await ExecuteCachedRequestAsync(new GetAvailabilityQuery(
                new AvailabilityCheckParams(), 
                _cacheValidationService), mode);
        }

        public async Task<Response<IAvailability>> UpdateAvailabilityMethod(AvailabilityParams availabilityParams)
        {
            return await ExecuteRequestAsync(new UpdateAvailabilityCommand(availabilityParams));
        }

        public async Task<Response<IEnumerable<IDateAvailable>>> GetDatesAvailable(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await ExecuteCachedRequestAsync(new GetDatesAvailableQuery(
                new GetDatesAvailableParams(),
                _cacheValidationService), mode);

        }

        public async Task<Response> SaveDatesAvailable(UpdateDatesAvailableParams availabilityParams)
        {
            return await ExecuteRequestAsync(new SaveDatesAvailabilityCommand(availabilityParams));
        }
        /// <summary>
        /// SaveSkillMethod and RemoveSkillMethod return a Response with no value, so the updated
        /// skill list is only available by reading it here again.
        /// </summary>
        public async Task<Response<IEnumerable<ISkill>>> GetSkillsMethod(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await ExecuteCachedRequestAsync(new GetSkillsQuery(
                new GetWorkSkillsParams(), 
                _cacheValidationService), mode);
        }

        public async Task<Response> SaveSkillMethod(CreateSkillParams parameters)
        {
            return await ExecuteRequestAsync(new SaveSkillCommand(parameters));
        }
        public async Task<Response> RemoveSkillMethod(DeleteSkillParams skillParams)
        {
            return await ExecuteRequestAsync(new RemoveSkillCommand(skillParams));
        }


        /// <summary>
        /// Defaults to Auto; save and update return one IEducationHistoryItem, while the delete
        /// returns a Response with no value.
        /// </summary>
        public async Task<Response<IEnumerable<IEducationHistoryItem>>> GetEducationHistoryItemMethod(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            return await ExecuteCachedRequestAsync(new GetEducationItemQuery(
                new GetEducationHistoryItemParams(),
                _cacheValidationService), mode);
        }

        public async Task<Response<IEducationHistoryItem>> SaveEducationHistoryItemMethod(EducationHistoryItemParams educationItemParams)
        {
            return await ExecuteRequestAsync(new SaveEducationHistoryItemCommand(educationItemParams));
        }

        public async Task<Response> DeleteEducationHistoryItemMethod(RemoveEducationHistoryParams removeEducationHistoryParams)
        {
            return await ExecuteRequestAsync(new DeleteEducationHistoryItemCommand(removeEducationHistoryParams));
        }
        public async Task<Response<IEducationHistoryItem>> UpdateEducationHistoryItemMethod(SingleEducationHistoryItemParams educationItemParams)
        {
            return await ExecuteRequestAsync(new UpdateEducationHistoryItemCommand(educationItemParams));
        }

        /// <summary>
        /// Takes no mode and no cache validation service; the query runs through
        /// ExecuteRequestAsync on each call.
        /// </summary>
        public async Task<Response<ICredentialsUpdatedInfo>> GetCredentialsUpdatedInfo()
        {
            return await ExecuteRequestAsync(new GetCredentialsUpdatedInfoQuery(
                new GetProfileUpdatedCredentialsInfoParams()));
        }
        /// <summary>
        /// Unlike the other reads, acts on the result before returning it.
        /// </summary>
        public async Task<Response<UserPrimaryLanguage>> GetUserPrimaryLanguage(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            var response = await ExecuteCachedRequestAsync(new GetUserPrimaryLanguageQuery(
                new GetUserPrimaryLanguageParams(),
                _cacheValidationService), mode);

            // Value is read only when Succeed is true; on any other outcome this method leaves the
            // current UI culture unchanged.
            if (response.Succeed)
                CultureHelper.SetUICulture(response.Value.PrimaryLanguage);

            // The response is returned whether or not the culture was changed, so callers still
            // check Succeed.
            return response;
        }
    }
}
