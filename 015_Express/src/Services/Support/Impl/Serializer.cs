/*
 * Converts request objects to JSON and responses back into objects, leaving out properties marked
 * with the app's own JsonIgnoreAttribute when serializing.
 */
using Newtonsoft.Json;
using Serilog;
using Express.MobileApi.Dto.Parameters;


namespace Express.Services.Support.Impl
{
    public class Serializer : ISerializer
    {
        private readonly ILogger _logger;

        public Serializer(ILogger logger)
        {
            _logger = logger;
        }

        public string Serialize(object requestObject)
        {
            // The fully qualified name selects the Express attribute rather than
            // Newtonsoft.Json.JsonIgnoreAttribute, which the imported namespace also provides.
            return JsonConvert.SerializeObject(requestObject, new JsonSerializerSettings { ContractResolver = new ExpressContractResolver<Express.MobileApi.Dto.Parameters.JsonIgnoreAttribute>() });
        }

        public T Deserialize<T>(string response)
        {
            // The raw response body is logged at Debug level before parsing. The value returned
            // comes from the parse that uses default settings.
            _logger.Debug("Response data:\n{0}", response);
            JsonConvert.DeserializeObject<T>(response, new JsonSerializerSettings { ContractResolver = new ExpressContractResolver<Express.MobileApi.Dto.Parameters.JsonIgnoreAttribute>() });
            return JsonConvert.DeserializeObject<T>(response);
        }
    }
}
