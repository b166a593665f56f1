/*
 * Defines no REST call of its own; its only override saves the given ISections through
 * SaveSections in the request-cache hook.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data.Impl.Queries
{
	public class UpdateSectionsCachedQuery : OfflineCommandRequest<ISections>
	{
		public UpdateSectionsCachedQuery(ISections argument) : base(argument)	{ }

		protected override async Task UpdateRequestCacheCore(ISections data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SaveSections(data);
		}
	}
}
