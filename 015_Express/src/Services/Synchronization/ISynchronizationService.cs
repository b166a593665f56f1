/*
 * Synchronizes data when needed and returns a bool result asynchronously.
 */
using System.Threading.Tasks;

namespace Express.Services.Synchronization
{
    public interface ISynchronizationService
    {
        Task<bool> SynchronizeDataIfNeededAsync();
    }
}
