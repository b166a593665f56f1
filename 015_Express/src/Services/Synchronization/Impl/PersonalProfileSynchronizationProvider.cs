/*
 * Sends the locally edited personal information that is waiting for synchronization, then resets
 * the pending synchronization state for that record type. Only the first pending record becomes a
 * request, and its Clone is what gets sent. Finalization runs only after SynchronizationService
 * has sent the request without an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Persistence.Models.Profile;
using Express.Extensions;
using Express.MobileApi.Dto.Parameters;
using Express.Services.Synchronization.Impl.Providers;

namespace Express.Services.Synchronization.Impl
{
    /// <inheritdoc />
    public class PersonalProfileSynchronizationProvider : BaseSynchronizationProvider
    {
        /// <inheritdoc />
        public override async Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext)
        {
            // Reads the rows of SQLitePersonalInformation that the database service reports as
            // pending.
            var personalInformationListQueryResult = await databaseContext.DatabaseService.GetSynchronizationPending<SQLitePersonalInformation>();
            IList<IEndpointDefinition> syncRequests = new List<IEndpointDefinition>();

            var savePersonalInformationRequest = GetSavePersonalInformationRequest(personalInformationListQueryResult);
            // A null request means nothing is pending, so the list stays empty and
            // SynchronizationService skips sending and finalizing.
            if (savePersonalInformationRequest != null)
            {
                syncRequests.Add(savePersonalInformationRequest);
            }

            return syncRequests;
        }

        private IEndpointDefinition GetSavePersonalInformationRequest(IList<SQLitePersonalInformation> pendingChanges)
        {
            // Only the first pending record is used. Any further pending rows produce no request
            // of their own, yet the finalize call below resets the state for the whole type.
            var savedProfileChange = pendingChanges.FirstOrDefault();
            if (savedProfileChange == null)
            {
                return null;
            }

            // The clone, not the stored row, becomes the request; SynchronizationService later
            // adds headers to that request.
            return savedProfileChange.Clone();
        }

        /// <inheritdoc />
        public override async Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext)
        {
            // Passes false to SetSynchronizationState for every SQLitePersonalInformation record,
            // not just the one that was sent.
            await databaseContext.DatabaseService.SetSynchronizationState<SQLitePersonalInformation>(false);
        }
    }
}
