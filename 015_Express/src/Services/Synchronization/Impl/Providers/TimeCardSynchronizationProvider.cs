/*
 * Turns each time card waiting in the local database into its own update request, wrapping the
 * result of the card's Clone(). FinalizeSynchronizationRequests removes the pending entries
 * through RemoveSynchronizationPending.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Interfaces;
using Express.Extensions;
using Express.Services.Persistence.Impl.Models.TimeCard;
using Xamarin.Essentials;

namespace Express.Services.Synchronization.Impl.Providers
{
    /// <summary>
    /// Uploads pending time-card changes, one update request per pending time card.
    /// </summary>
    public class TimeCardSynchronizationProvider : BaseSynchronizationProvider
    {
        public override async Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.RemoveSynchronizationPending<SQLiteTimeCard>();
        }

        public override async Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext)
        {
            var pendingTimeCards = await databaseContext.DatabaseService.GetSynchronizationPending<SQLiteTimeCard>();
            var requests = new List<IEndpointDefinition>();

            foreach (var pendingTimeCard in pendingTimeCards)
            {
                // Each card is passed as a one-element list, so three pending cards give three
                // requests and an empty pending list gives an empty collection.
                var updateTimecardRequest = GetUpdateTimeCardRequest(new List<SQLiteTimeCard> { pendingTimeCard });
			    if (updateTimecardRequest != null)
			    {
				    requests.Add(updateTimecardRequest);
			    }
            }

            return requests;
        }

		private IEndpointDefinition GetUpdateTimeCardRequest(IList<SQLiteTimeCard> pendingChanges)
		{
            var updatedTimeCard = pendingChanges.FirstOrDefault();
            // Here only a null entry reaches this branch, because the list always holds one item;
            // that entry is skipped rather than sent.
            if (updatedTimeCard == null) {
                return null;
            }
            var timeCard = updatedTimeCard.Clone();

			return new UpdatedTimeCardParams() { TimeCard = timeCard };
		}
	}
}
