namespace Express.Services.Data.Requests
{
    /// <summary>
    /// Marks a request that carries the user agent (DeviceInfo) header.
    /// </summary>
    public interface IUserAgentRequest
    {
    }
}
