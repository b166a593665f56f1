/*
 * Saves an education history item on the server and, on success, creates a local copy from the
 * item the server returns. It is an uncached command, so nothing is stored locally when the call
 * fails.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    internal class SaveEducationHistoryItemCommand : RequestWithArgument<EducationHistoryItemParams, IEducationHistoryItem>, ISecuredRequest
    {
        public SaveEducationHistoryItemCommand(EducationHistoryItemParams request) : base(request)
        {
        }

        protected override async Task<Response<IEducationHistoryItem>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The reply is read as the concrete EducationHistoryItem model.
            var response = await restClient.ExecuteRequestAsync<Core.Models.Profile.EducationHistoryItem>(Argument);

            if (response.Succeed)
            {
                // The local write runs only after server success, in its own read-write context
                // that is disposed when the using block ends.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // The local row is created from the server's returned item, not from the
                    // request parameters, so the stored copy matches what the server sent back.
                    await context.DatabaseService.CreateEducationHistoryItem(response.Value);
                }
            }

            // Error, success flag, type and the returned item are copied into the returned response.
            return new Response<IEducationHistoryItem>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value
            };
        }
    }
}
