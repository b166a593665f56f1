/*
 * Asks the server to remove a work history item and receives a work history list in reply. On
 * success, the local store is rebuilt from that list. The reply is returned whether or not the
 * call succeeded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    internal class RemoveWorkHistoryCommand : RequestWithArgument<RemoveWorkHistoryParams, IEnumerable<IWorkHistory>>, ISecuredRequest
    {
        public RemoveWorkHistoryCommand(RemoveWorkHistoryParams request) : base(request)
        {
        }

        protected override async Task<Response<IEnumerable<IWorkHistory>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<IEnumerable<Core.Models.Profile.WorkHistory>>(Argument);

            if (response.Succeed)
            {
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // Every stored item is removed before the save, so items missing from the
                    // server's reply are not left behind locally. Both calls share one read-write
                    // context.
                    await context.DatabaseService.RemoveAllWorkHistoryItems();
                    await context.DatabaseService.SaveWorkHistory(response.Value);
                }
            }

            // The value passes without a Cast because IEnumerable<T> is covariant.
            return new Response<IEnumerable<IWorkHistory>>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
