/*
 * Untyped request holding an endpoint argument. Reading Argument stamps the request's current
 * Headers onto the stored instance, so its headers match the request's at the moment of each read.
 */
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class RequestWithArgument<TArgument> : Request where TArgument : IEndpointDefinition
    {
        private TArgument _argument;

        protected RequestWithArgument(TArgument argument)
        {
            _argument = argument;
        }

        protected TArgument Argument
        {
            get
            {
                _argument.Headers = Headers;
                return _argument;
            }
        }
    }
}
