/*
 * Updates agreements through the web API, reads the reply as an Agreement model, and on success
 * saves that returned model locally with flag false. The request-cache hook instead saves the raw
 * AgreementParams through SaveAgreementsParams with flag true, so the two paths store different
 * shapes. Callers get only Error, Succeed and Type back.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;
using Express.Core.Models.Profile;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdateAgreementCommand : CachedCommandRequest<AgreementParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public UpdateAgreementCommand(AgreementParams request) : base(request) { }

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<Agreement>(Argument);
			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.SaveAgreements(result.Value, false);
				}
			}

			return new Response
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type
			};
		}
		protected override async Task UpdateRequestCacheCore(AgreementParams data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SaveAgreementsParams(data, true);
		}

	}
}
