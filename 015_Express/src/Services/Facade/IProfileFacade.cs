/*
 * Offers a narrower profile surface than the profile service, with a settable data context. It
 * covers skills, personal information, sections, the preferred contact method and the country the
 * user seeks work in. Here GetSections defaults to Auto, while the profile service's GetSections
 * defaults to Cached.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.Data.Impl.Rest;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;

namespace Express.Services.Facade
{
    public interface IProfileFacade
    {
        IDataContext DataContext { get; set; }

        Task<Response<IEnumerable<ISkill>>> GetSkills(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response> SaveSkill(CreateSkillParams parameters);

        Task<Response> RemoveSkill(DeleteSkillParams parameters);

        Task<Response<IPersonalInformation>> GetPersonalInformation(CachedRequestMode mode = CachedRequestMode.Cached);

        /// <summary>
        /// Defaults to Auto, unlike the other mode-taking getters here, which default to Cached.
        /// </summary>
        Task<Response<ISections>> GetSections(CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IPreferredCommunicationChannel>> GetPreferredContactMethod(CachedRequestMode mode =
            CachedRequestMode.Cached);

        Task<Response> SavePreferredContactMethod(PreferredCommunicationChannelParams preferredContactParams);

        /// <summary>
        /// Takes no mode parameter, unlike the other getters on this facade.
        /// </summary>
        Task<Response<ICountry>> GetCountrySeekingWorkIn();

        /// <summary>
        /// Returns a bare bool instead of a Response, so callers get no error details from it.
        /// </summary>
        Task<bool> HasPreferredContactMethod(CachedRequestMode mode = CachedRequestMode.Cached);
    }
}
