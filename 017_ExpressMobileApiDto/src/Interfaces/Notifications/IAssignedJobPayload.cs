/*
 * Notification payload that carries only a settable Key string.
 */
namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    public interface IAssignedJobPayload : IPayload
    {
        string Key { get; set; }
    }
}
