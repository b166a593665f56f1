/*
 * Declares the data contract for the application profile. Its getters return section DTO
 * interfaces wrapped in Response<T>, and its save, update and remove calls take parameter objects.
 * Most getters take a CachedRequestMode that defaults to Cached. Work history and education
 * history default to Auto instead, so a caller who leaves out the mode gets a different default
 * depending on the section. Sections can also be read from and written to directly through the
 * cached-section pair. Calls that only need to report an outcome return a plain Response with no
 * data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Models.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface IProfileService
    {
        /// <summary>
        /// Defaults to Cached; pass another CachedRequestMode to change the source the
        /// implementation uses.
        /// </summary>
        Task<Response<ISections>> GetSections(CachedRequestMode mode = CachedRequestMode.Cached);

        /// <summary>
        /// Unlike GetSections, takes no mode parameter, so the implementation alone decides the
        /// source.
        /// </summary>
        Task<Response<ISections>> GetCachedSections();

        /// <summary>
        /// Counterpart to GetCachedSections; takes a whole ISections and returns only a status
        /// Response.
        /// </summary>
        Task<Response> UpdateCachedSections(ISections sections);

        Task<Response<IPersonalInformation>> GetPersonalInformation(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response> SavePersonalInformation(PersonalInformationParams personalInformation);

        Task<Response> SavePreferredContactMethod(PreferredCommunicationChannelParams preferredContactParams);

        Task<Response<IPreferredCommunicationChannel>> GetPreferredContactMethod(CachedRequestMode mode = CachedRequestMode.Cached);

        /// <summary>
        /// Defaults to Auto rather than Cached, unlike most getters in this contract.
        /// </summary>
        Task<Response<IEnumerable<IWorkHistory>>> GetWorkHistory(CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IWorkHistoryResponse>> SaveWorkHistoryMethod(CreateWorkHistoryParams workHistoryParams);

        /// <summary>
        /// Returns an IWorkHistory list rather than a bare status.
        /// </summary>
        Task<Response<IEnumerable<IWorkHistory>>> RemoveWorkHistoryMethod(RemoveWorkHistoryParams workHistoryParams);

        Task<Response<IWorkHistoryResponse>> UpdateWorkHistoryMethod(UpdateWorkHistoryParams workHistoryParams);

        Task<Response<ICompletedHighSchool>> GetHighSchoolCompletionStatus(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response> SaveHighSchoolCompletionMethod(CompletedHighSchoolParams personalInformation);

        Task<Response<IAgreement>> GetAgreementsMethod(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response> UpdateAgreementsMethod(AgreementParams agreementParams);

        /// <summary>
        /// Takes the same AgreementParams as UpdateAgreementsMethod; the two differ only in what
        /// the implementation does with them.
        /// </summary>
        Task<Response> SaveAgreementsForFutureSynchronization(AgreementParams agreementParams);

        /// <summary>
        /// Defaults to Auto, like GetWorkHistory; the other section getters default to Cached.
        /// </summary>
        Task<Response<IEnumerable<IEducationHistoryItem>>> GetEducationHistoryItemMethod(CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IEducationHistoryItem>> SaveEducationHistoryItemMethod(EducationHistoryItemParams educationItemParams);

        Task<Response> DeleteEducationHistoryItemMethod(RemoveEducationHistoryParams removeEducationHistoryParams);

        Task<Response<IEducationHistoryItem>> UpdateEducationHistoryItemMethod(SingleEducationHistoryItemParams educationItemParams);

        Task<Response<IEnumerable<IReference>>> GetReferencesMethod(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response<IReference>> SaveReferenceMethod(CreateReferenceParams referenceParams);
        
        Task<Response<IReference>> UpdateReferenceMethod(UpdateReferenceParams referenceParams);

        /// <summary>
        /// Like RemoveWorkHistoryMethod, returns a list of references instead of a plain status.
        /// </summary>
        Task<Response<IEnumerable<IReference>>> DeleteReferenceMethod(RemoveReferenceParams referenceParams);

        Task<Response<IAvailability>> GetAvailabilityMethod(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response> SaveDatesAvailable(UpdateDatesAvailableParams availabilityParams);

        Task<Response<IAvailability>> UpdateAvailabilityMethod(AvailabilityParams availabilityParams);

        Task<Response<IEnumerable<IDateAvailable>>> GetDatesAvailable(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response<IEnumerable<ISkill>>> GetSkillsMethod(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response> SaveSkillMethod(CreateSkillParams parameters);

        Task<Response> RemoveSkillMethod(DeleteSkillParams skillParams);

        /// <summary>
        /// Takes no CachedRequestMode, so callers cannot choose where this data comes from.
        /// </summary>
        Task<Response<ICredentialsUpdatedInfo>> GetCredentialsUpdatedInfo();

        /// <summary>
        /// Defaults to Cached, and wraps UserPrimaryLanguage in Response&lt;T&gt; like the DTO
        /// getters do.
        /// </summary>
        Task<Response<UserPrimaryLanguage>> GetUserPrimaryLanguage(CachedRequestMode mode = CachedRequestMode.Cached);
    }
}
