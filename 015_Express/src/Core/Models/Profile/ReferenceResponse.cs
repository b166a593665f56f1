/*
 * Response carrying only the Id of a reference.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;

namespace Express.Core.Models.Profile
{
    public class ReferenceResponse : IReferenceResponse
    {
        public int Id { get; set; }
    }
}
