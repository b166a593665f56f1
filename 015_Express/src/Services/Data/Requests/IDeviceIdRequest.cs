namespace Express.Services.Data.Requests
{
    /// <summary>
    /// Marks a request that carries the DeviceId header.
    /// </summary>
    public interface IDeviceIdRequest
    {
    }
}
