/*
 * Turns an object into a string and a string back into a typed object.
 */
namespace Express.Services.Support
{
    public interface ISerializer
    {
        string Serialize(object requestObject);

        T Deserialize<T>(string response);
    }
}
