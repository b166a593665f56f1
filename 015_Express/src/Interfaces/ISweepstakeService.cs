/*
 * Sweepstake lifecycle with async start and update and a synchronous stop.
 */
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface ISweepstakeService
    {
        Task Start();
        Task UpdateAsync();
        void Stop();
        void ExitFromFirstLaunchCounting();
    }
}
