/*
 * Marks whether a response holds live, cached or dummy data.
 */
namespace Express
{
    public enum ResponseType
    {
        Live,
        Cached,
        Dummy
    }
}
