/*
 * Stores agreement parameters in the local database through an offline command; this class makes
 * no REST call of its own.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data.Impl.Queries
{
    public class SaveAgreementsParamsCommand : OfflineCommandRequest<AgreementParams>
    {
        public SaveAgreementsParamsCommand(AgreementParams argument) : base(argument)
        {
        }

        protected override async Task UpdateRequestCacheCore(AgreementParams data, IDatabaseContext databaseContext)
        {
            // The second argument is always false for saves made by this command.
            await databaseContext.DatabaseService.SaveAgreementsParams(data, false);
        }
    }
}
