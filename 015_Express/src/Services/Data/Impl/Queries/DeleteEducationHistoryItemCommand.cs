/*
 * Asks the server to remove one education history entry. Only when the server reports success does
 * it delete the entry with the same Id from the local database, through a read-write context that
 * is disposed right after.
 */
using System.Threading.Tasks;
using Express.Core.Exceptions.Logic;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.Support;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Deletes the education history item command.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument}" />
    internal class DeleteEducationHistoryItemCommand : RequestWithArgument<RemoveEducationHistoryParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public DeleteEducationHistoryItemCommand(RemoveEducationHistoryParams parameters) : base(parameters) { }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);
            if (response.Succeed)
            {
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // The Id is taken from the request argument, so the local and remote removals
                    // target the same item. On a failed call the local copy stays in place.
                    await context.DatabaseService.DeleteEducationHistoryItem(Argument.Id);
                }
            }
            // The server response is returned unchanged, including its error when the call failed.
            return response;
        }
    }
}
