/*
 * Fetches sweepstake settings wrapped in a Response; the cache mode defaults to Auto.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface ISweepstakeDataService
    {
        Task<Response<ISweepstake>> GetSweepstake(CachedRequestMode mode = CachedRequestMode.Auto);
    }
}
