/*
 * Updates the preferred availability and also returns it as a result: the API reply is read as an
 * Availability and handed back to the caller. On success the reply goes through
 * UpdateResponseCacheCore, which saves it with flag false. The request-cache hook wraps the
 * parameters in a SQLitePreferredAvailability and saves that with flag true, and
 * GetResponseCacheCore reads the stored preferred availability back. All three hooks use the same
 * preferred-availability storage.
 */
using Express.Core.Models.Profile;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Extensions;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.Persistence.Impl.Models.Profile;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdateAvailabilityCommand : CachedCommandRequestWithResult<AvailabilityParams, IAvailability>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public UpdateAvailabilityCommand(AvailabilityParams request) : base(request) { }

		/// <summary>
		/// Read from the current configuration each time the property is accessed.
		/// </summary>
		protected override string BaseUrl { get { return ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress; } }

		protected override async Task<Response<IAvailability>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<Availability>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					// Reusing the response-cache hook keeps the online write and that override on
					// one code path.
					await UpdateResponseCacheCore(result.Value, context);
				}
			}

			return new Response<IAvailability>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type,
				Value = result.Value
			};
		}

		protected override async Task<IAvailability> GetResponseCacheCore(IDatabaseContext databaseContext)
		{
			return await databaseContext.DatabaseService.GetPreferredAvailability();
		}

		protected override async Task UpdateRequestCacheCore(AvailabilityParams data, IDatabaseContext databaseContext)
		{
			var a = new SQLitePreferredAvailability(data);
			await databaseContext.DatabaseService.SavePreferredAvailability(a, true);
		}

		protected override async Task UpdateResponseCacheCore(IAvailability data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SavePreferredAvailability(data, false);
		}


	}
}
