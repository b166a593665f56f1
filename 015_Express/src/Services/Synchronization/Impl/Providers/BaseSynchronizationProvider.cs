using Express.MobileApi.Dto.Interfaces.Settings.Synchronization;
using Express.MobileApi.Dto.Parameters;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Services.Data;

namespace Express.Services.Synchronization.Impl.Providers
{
    ///<inheritdoc />
    public abstract class BaseSynchronizationProvider : ISynchronizationRequestProvider
    {

        /// <inheritdoc />
        public abstract Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext);

        /// <inheritdoc />
        public abstract Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext);
    }
}
