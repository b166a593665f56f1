/*
 * Reference data lookups wrapped in Response. Countries and states take a CachedRequestMode that
 * defaults to Cached, unlike the Auto default in the other data services, and states are looked up
 * by country id. The other six lookups take no parameters.
 */
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.MobileApi.Dto.Interfaces.Lookup;
using System.Threading.Tasks;

namespace Express.Services.Data
{
    public interface ILookupService
    {
        Task<Response<ICountryResponse>> GetCountries(CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response<IStateResponse>> GetStates(int countryId, CachedRequestMode mode = CachedRequestMode.Cached);

        Task<Response<IReferralSourceResponse>> GetReferalSource();

        Task<Response<IReferenceTypeResponse>> GetReferencesType();

        Task<Response<ICertificateResponse>> GetCertificates();

        Task<Response<IDegreeResponse>> GetDegrees();

        Task<Response<IMajorStudiesSubjectResponse>> GetMajorStudiesSubjects();

        Task<Response<ISkillTradeLicenseResponse>> GetSkillTradeLicenses();
    }
}
