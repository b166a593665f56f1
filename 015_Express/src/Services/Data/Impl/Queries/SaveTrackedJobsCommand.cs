/*
 * Marks the jobs listed in the parameters as Saved. The parameters go to the web API, and after a
 * successful response the job IDs are stored locally with status Saved and the flag false. The
 * request-cache hook stores the same IDs and status with the flag true and makes no server call.
 */
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using System;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class SaveTrackedJobsCommand : CachedCommandRequest<SaveTrackedJobsParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public SaveTrackedJobsCommand(SaveTrackedJobsParams request) : base(request){}

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var response = await restClient.ExecuteRequestAsync(Argument);

			if (response.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					// The false flag marks a confirmed save, unlike the cache path.
					await context.DatabaseService.TrackJobs(Argument.JobIds, TrackedJobStatus.Saved, false);
				}
			}

			// The REST response is returned as-is, whether or not the local write ran.
			return response;
		}

		protected override async Task UpdateRequestCacheCore(SaveTrackedJobsParams data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.TrackJobs(data.JobIds, TrackedJobStatus.Saved, true);
		}
	}
}
