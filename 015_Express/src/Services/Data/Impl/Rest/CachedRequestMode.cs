/*
 * Lists the four modes that the data service getters accept as a parameter.
 */
namespace Express.Services.Data.Impl.Rest
{
    public enum CachedRequestMode
    {
        Auto,
        Live,
        BackendCached,
        Cached
    }
}
