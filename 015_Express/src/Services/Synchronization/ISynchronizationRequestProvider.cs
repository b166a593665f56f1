/*
 * Builds endpoint definitions for synchronization from a database context. It later finalizes the
 * synchronization requests against a database context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Synchronization
{
    public interface ISynchronizationRequestProvider
    {
        Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext);

        Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext);
    }
}
