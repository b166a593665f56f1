/*
 * Removes a reference on the server and treats the reply as the complete set of remaining
 * references. On success that set replaces the locally stored references. The reply is then handed
 * back with the interface element type for callers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Parameters.Autocomplete;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Deletes the reference.
    /// </summary>
    /// <seealso cref="Rest.RequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="Requests.ISecuredRequest" />
    internal class DeleteReferenceCommand : Rest.RequestWithArgument<RemoveReferenceParams, IEnumerable<IReference>>, Requests.ISecuredRequest, Requests.IDeviceIdRequest, Requests.IUserAgentRequest
    {
        public DeleteReferenceCommand(RemoveReferenceParams request) : base(request) { }

        protected override async Task<Response<IEnumerable<IReference>>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<IEnumerable<Reference>>(Argument);
            if (response.Succeed)
            {
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // Every stored reference is cleared before the returned list is saved. The
                    // local store then matches the server's list exactly instead of merging with
                    // stale entries. If the server returns an empty list, the local store ends up
                    // empty.
                    await context.DatabaseService.RemoveAllReferences();
                    await context.DatabaseService.SaveReferences(response.Value);
                }
            }
            // Because IEnumerable<T> is covariant, the Reference sequence is assigned to Value
            // typed as IEnumerable<IReference> without copying the items.
            return new Response<IEnumerable<IReference>>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value,
            };
        }
    }
}
