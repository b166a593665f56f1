namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    /// <summary>
    /// Common base of the payloads a notification can carry.
    /// </summary>
    public interface IPayload
    {
    }
}
