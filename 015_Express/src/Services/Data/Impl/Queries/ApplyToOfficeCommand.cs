/*
 * Posts an office application to the server. After a successful reply, it records every office in
 * the request's SiteCtlNums as applied in a read-write local database context. The server's
 * untyped response is returned as it is, so a failed call passes back its error without touching
 * local data.
 */
using System.Linq;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Applies for jobs offices.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument}" />
    /// <seealso cref="ISecuredRequest" />
    public class ApplyToOfficeCommand : RequestWithArgument<ApplyForOfficeParams>, IDeviceIdRequest, ISecuredRequest, IUserAgentRequest
    {
        public ApplyToOfficeCommand(ApplyForOfficeParams request) : base(request) { }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);
            if (response.Succeed)
            {
                // The using block disposes the context as soon as the local update finishes.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    await context.DatabaseService.ApplyOffices(Argument.SiteCtlNums.ToList(), TrackedOfficeStatus.Applied);
                }
            }
            return response;
        }
    }
}
