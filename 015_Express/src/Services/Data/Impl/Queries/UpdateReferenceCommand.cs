/*
 * Updates an existing reference through the web API and, on success, passes the Reference returned
 * by the server to UpdateReference to change the local copy. The caller receives a
 * Response<IReference> carrying only Error, Succeed and Type; Value is not filled in here.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;
using Express.Core.Models.Profile;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdateReferenceCommand : RequestWithArgument<UpdateReferenceParams, IReference>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public UpdateReferenceCommand(UpdateReferenceParams request) : base(request){}
		
		protected override async Task<Response<IReference>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<Reference>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.UpdateReference(result.Value);
				}
			}

			return new Response<IReference>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type
			};
		}

	}
}
