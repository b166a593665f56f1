/*
 * Exposes profile operations as thin async calls over the data context's profile and lookup
 * services, with a few local steps added. Skills are sorted by description, and cached section
 * results get their profile-completion flag recomputed from personal information. The country the
 * user seeks work in is derived from their primary language. The context receives this facade as
 * usage evidence at construction and can be replaced later through DataContext; each method reads
 * the current field at call time. Most methods return the service response unchanged.
 */
using Express.Core.Models.WorkExperience;
using Express.Core.Services.Data;
using Express.Helpers;
using Express.Models.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Job;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.JobTitle;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.MobileApiMock;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Helpers;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.CapabilityType;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.State;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.MobileApi.Dto.Parameters.State;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.Services.Facade.Impl
{
    public class ProfileFacade : IProfileFacade, IValidDataContextUsageEvidence
    {
        private IDataContext _dataContext;
  
        public IDataContext DataContext
        {
            get => _dataContext;
            set => _dataContext = value;
        }

        public ProfileFacade(IDataContext dataContext)
        {
            _dataContext = dataContext;
            _dataContext.SetValidDataContextUsageEvidence(this);
        }


        public async Task<Response<IEnumerable<ISkill>>> GetSkills(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            var response = await _dataContext.ProfileService.GetSkillsMethod(mode);

            // The null check lets failed or empty responses pass through unsorted. OrderBy is
            // deferred, so the sorting happens when the caller enumerates the result.
            if (response.Value != null)
            {
                response.Value = response.Value.OrderBy(s => s.Description);
            }

            return response;
        }

        public async Task<Response> SaveSkill(CreateSkillParams parameters)
        {
            return await _dataContext.ProfileService.SaveSkillMethod(parameters);
        }

        public async Task<Response> RemoveSkill(DeleteSkillParams parameters)
        {
            return await _dataContext.ProfileService.RemoveSkillMethod(parameters);
        }

        public async Task<Response<IPersonalInformation>> GetPersonalInformation(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await _dataContext.ProfileService.GetPersonalInformation(mode);
        }

        public async Task<Response<ISections>> GetSections(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var result = await _dataContext.ProfileService.GetSections(mode);

            // Only a cached sections result is patched; a fresh result keeps the server's Profile
            // value. Personal information is fetched with the same mode, and if either value is
            // null the flag is left as it was.
            if (result.Type == ResponseType.Cached)
            {
                var personalInformationResponse = await _dataContext.ProfileService.GetPersonalInformation(mode);

                if (personalInformationResponse.Value != null && result.Value != null)
                {
                    result.Value.Profile = GetProfileCompletionResultFormInformation(personalInformationResponse.Value);
                }
            }
            
            return result;
        }

        private bool GetProfileCompletionResultFormInformation(IPersonalInformation personalInformation)
        {
            if (string.IsNullOrEmpty(personalInformation.FirstName) ||
                string.IsNullOrEmpty(personalInformation.LastName) ||
                (string.IsNullOrEmpty(personalInformation.Email) && string.IsNullOrEmpty(personalInformation.CellPhone)) ||
                (string.IsNullOrEmpty(personalInformation.AddressLine1) || string.IsNullOrEmpty(personalInformation.CityName) || string.IsNullOrEmpty(personalInformation.StateName)) ||
                string.IsNullOrEmpty(personalInformation.PostalCode))
            {
                return false;
            }
            return true;
        }

        public async Task<Response<IPreferredCommunicationChannel>> GetPreferredContactMethod(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            return await _dataContext.ProfileService.GetPreferredContactMethod(mode);
        }

        public async Task<bool> HasPreferredContactMethod(CachedRequestMode mode = CachedRequestMode.Cached)
        {
            var response = await GetPreferredContactMethod(mode);
            // True only for a successful response whose channel is not ContactType.Unknown.
            return response.Succeed && response.Value.PreferredContactMethod != ContactType.Unknown;
        }

        public async Task<Response> SavePreferredContactMethod(PreferredCommunicationChannelParams preferredContactParams)
        {
            return await _dataContext.ProfileService.SavePreferredContactMethod(preferredContactParams);
        }

        public async Task<Response<ICountry>> GetCountrySeekingWorkIn()
        {
            var countriesResponse = await _dataContext.LookupService.GetCountries(CachedRequestMode.Cached);

            if (!countriesResponse.Succeed)
            {
                // The value types differ, so the failing response's error and type are copied into
                // a new response.
                return new Response<ICountry> {Error = countriesResponse.Error, Type = countriesResponse.Type};
            }

            var codePrimaryLanguageResponse = await _dataContext.ProfileService.GetUserPrimaryLanguage(CachedRequestMode.Cached);

            if (!codePrimaryLanguageResponse.Succeed)
            {
                return new Response<ICountry> {Error = codePrimaryLanguageResponse.Error, Type = codePrimaryLanguageResponse.Type};
            }

            var countries = countriesResponse.Value.Countries;
            // The helper maps the primary language to a country code, which is then matched
            // against each country Id. With no match or a null country list, the response has
            // Succeed set to false and no Error.
            var countryCode = UserPrimaryLanguageHelper.TransformUserPrimaryLanguangeToCountryCode(codePrimaryLanguageResponse.Value);
            var country = countries?.FirstOrDefault(x => x.Id == countryCode);

            return new Response<ICountry> {Value = country, Succeed = country != null};
        }
    }
}
