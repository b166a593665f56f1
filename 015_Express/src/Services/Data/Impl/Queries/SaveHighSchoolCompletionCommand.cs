/*
 * Sends the high-school completion parameters to the web API and, once the server reports success,
 * writes the same parameters into the local database through a read-write context. The
 * request-cache hook makes the same SaveHighSchoolCompletionStatus call with its data argument, so
 * both paths store the same kind of record.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class SaveHighSchoolCompletionCommand : CachedCommandRequest<CompletedHighSchoolParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public SaveHighSchoolCompletionCommand(CompletedHighSchoolParams request) : base(request){}

		/// <summary>
		/// The endpoint root is read from the current configuration on every access rather than
		/// fixed when the command is built.
		/// </summary>
		protected override string BaseUrl { get { return ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress; } }

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.SaveHighSchoolCompletionStatus(Argument);
				}
			}

			return result;
		}
		protected override async Task UpdateRequestCacheCore(CompletedHighSchoolParams data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SaveHighSchoolCompletionStatus(data);
		}

	}
}
