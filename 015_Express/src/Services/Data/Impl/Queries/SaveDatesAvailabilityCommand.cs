/*
 * Sends the user's availability dates to the server and, if it accepts them, saves the same dates
 * locally. It is an uncached command, so a failed call leaves the local dates as they were.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    public class SaveDatesAvailabilityCommand : RequestWithArgument<UpdateDatesAvailableParams>, ISecuredRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveDatesAvailabilityCommand"/> class.
        /// </summary>
        public SaveDatesAvailabilityCommand(UpdateDatesAvailableParams request) : base(request)
        {
        }

        /// <summary>
        /// Executes the request core.
        /// </summary>
        /// <param name="restClient">The rest client.</param>
        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            if (response.Succeed)
            {
                // The local save runs only after server success, in its own read-write context.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // The dates saved locally are taken from the request argument, not from the
                    // server's reply.
                    await context.DatabaseService.SaveDatesAvailable(Argument.AvailabilityDates);
                }
            }

            // The client's response is returned unchanged whether or not it succeeded.
            return response;
        }
    }
}
