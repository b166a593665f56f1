/*
 * Looks up major study subjects for MajorStudiesSubjectsParams through the REST service, with no
 * local cache, and returns them as IMajorStudiesSubjectResponse. It is marked as a secured,
 * device-id and user-agent request.
 */
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetMajorStudiesSubjectsTypeQuery : RequestWithArgument<MajorStudiesSubjectsParams, IMajorStudiesSubjectResponse>,
        ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMajorStudiesSubjectsTypeQuery(MajorStudiesSubjectsParams parameters) : base(parameters)
        {
        }

        protected override async Task<Response<IMajorStudiesSubjectResponse>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The concrete MajorStudiesSubjectResponse model converts implicitly to the interface,
            // so only the wrapper is rebuilt. Error, Succeed and Type pass through as the client
            // set them.
            var response = await restClient.ExecuteRequestAsync<Express.Models.Lookup.MajorStudiesSubjectResponse>(Argument);

            return new Response<IMajorStudiesSubjectResponse>()
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
