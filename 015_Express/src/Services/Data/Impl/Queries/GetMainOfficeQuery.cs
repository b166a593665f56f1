/*
 * Fetches the main office for MainOfficeParams through the REST service and keeps it in the local
 * database. The live call maps the Office model to IOffice, the cache read asks for a fixed
 * office, and the cache write saves the office it is given.
 */
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetMainOfficeQuery : CachedRequestWithArgument<MainOfficeParams, IOffice>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMainOfficeQuery(MainOfficeParams parameters, ICacheValidationService cachedValidationService) : base(parameters, cachedValidationService)
        {
        }

        protected override async Task<Response<IOffice>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // Express.Models.Office.Office implements IOffice, so Value needs no conversion beyond
            // the implicit one.
            var response = await restClient.ExecuteRequestAsync<Express.Models.Office.Office>(Argument);

            return new Response<IOffice>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value
            };
        }

        protected override async Task<IOffice> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Passes the fixed value 0 to GetOffice. Nothing from Argument is used to choose the
            // stored office.
            return await databaseContext.DatabaseService.GetOffice(0);
        }

        protected override async Task UpdateCacheCore(IOffice data, IDatabaseContext databaseContext)
        {
            // Saves data as given, without using Argument.
            await databaseContext.DatabaseService.SaveOffice(data);
        }
    }
}
