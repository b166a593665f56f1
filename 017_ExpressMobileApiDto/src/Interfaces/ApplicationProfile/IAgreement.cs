/*
 * Two nullable agreement flags; null is a third state besides true and false.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile
{
    public interface IAgreement
    {
        bool? IsAuthorized { get; set; }
        bool? MeetsAgeRequirement { get; set; }
    }
}
