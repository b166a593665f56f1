/*
 * Fetches a list of skills over REST and stores it in the local database, supplying its
 * cached-request base with a live fetch, a cache read and a cache write.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
    public class GetSkillsQuery : CachedRequestWithArgument<GetWorkSkillsParams, IEnumerable<ISkill>>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetSkillsQuery(GetWorkSkillsParams searchParams, ICacheValidationService chaCacheValidationService) : 
            base(searchParams, chaCacheValidationService)
        {
        }

        protected override async Task<Response<IEnumerable<ISkill>>> ExecuteRequestCore(IRestClient restClient)
        {
            // Deserializes into IEnumerable<Skill>; IEnumerable covariance lets the same sequence
            // be returned as IEnumerable<ISkill> with no conversion step.
            var response = await restClient.ExecuteRequestAsync<IEnumerable<Skill>>(Argument);
            return new Response<IEnumerable<ISkill>>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IEnumerable<ISkill>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Takes no key from GetWorkSkillsParams, so the whole stored list comes back.
            return await databaseContext.DatabaseService.GetSkills();
        }

        protected override async Task UpdateCacheCore(IEnumerable<ISkill> data, IDatabaseContext databaseContext)
        {
            // Awaits the save so a failure is raised through this method's task.
            await databaseContext.DatabaseService.SaveSkills(data);
        }
    }
}
