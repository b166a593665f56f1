/*
 * Response carrying only the settable Id of a reference.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference
{
    public interface IReferenceResponse
    {
        int Id { get; set; }
    }
}
