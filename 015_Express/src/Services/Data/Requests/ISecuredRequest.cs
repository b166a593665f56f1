namespace Express.Services.Data.Requests
{
    /// <summary>
    /// Marks a request that carries the user's bearer token in the Authorization header.
    /// </summary>
    public interface ISecuredRequest
    {
    }
}
