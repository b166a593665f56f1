/*
 * Deletes a skill on the server and, if that succeeds, removes the matching local skill by its
 * description. It is an uncached command, so nothing is written locally when the server call
 * fails.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    internal class RemoveSkillCommand : RequestWithArgument<DeleteSkillParams>, ISecuredRequest
    {
        public RemoveSkillCommand(DeleteSkillParams skillparams) : base(skillparams)
        {
        }

        /// <summary>
        /// The web API base address is read from the current configuration on each access.
        /// </summary>
        protected override string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            if (response.Succeed)
            {
                // Local removal is keyed by Description, not by an id, and runs in its own
                // read-write context.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    await context.DatabaseService.RemoveSkillByDescription(Argument.Description);
                }
            }

            // A new Response is built that carries only the error, success flag and type from the
            // client's reply.
            return new Response
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
            };
        }
    }
}
