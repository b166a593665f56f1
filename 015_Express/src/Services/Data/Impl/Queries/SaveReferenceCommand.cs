/*
 * Creates a reference through the web API, reading the reply as a Reference, and records that
 * reply in the local database when the call succeeds.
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
    public class SaveReferenceCommand : RequestWithArgument<CreateReferenceParams, IReference>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public SaveReferenceCommand(CreateReferenceParams request) : base(request){}
		 
		protected override async Task<Response<IReference>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<Reference>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					// What gets stored is the server's reply, not the request Argument.
					await context.DatabaseService.CreateReference(result.Value);
				}
			}

			// Only Error, Succeed and Type are copied across; Value is not set here, so callers
			// learn the outcome but not the created reference.
			return new Response<IReference>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type
			};
		}



	}
}
