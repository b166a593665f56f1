/*
 * Response carrying only the settable Id of a personal information record.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile
{
    public interface IPersonalInformationResponse
    {
        int Id { get; set; }
    }
}
