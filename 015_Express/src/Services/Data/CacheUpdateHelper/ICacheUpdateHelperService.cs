/*
 * Declares a Start and Stop pair as its only two members.
 */
namespace Express.Services.Data.CacheUpdateHelper
{
    public interface ICacheUpdateHelperService
    {
        void Start();
        void Stop();
    }
}
