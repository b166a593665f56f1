/*
 * A deep link that fetches its data asynchronously and returns a bool.
 */
using System.Threading.Tasks;

namespace Express.Services.DeepLink
{
    public interface IResolvableDeepLink
    {
        Task<bool> FetchData();
    }
}
