/*
 * SkillParamsBase gives ISkill settable properties, and UpdateSkillParams adds PUT routing to
 * api/profile/skill. The body is therefore a skill's description, level and years of experience
 * plus Force.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    /// <summary>
    /// Abstract, so only subclasses such as UpdateSkillParams are instantiated.
    /// </summary>
    public abstract class SkillParamsBase : ISkill
    {
        public string Description { get; set; }
        public int Level { get; set; }
        public int YearsOfExperience { get; set; }
    }

    public class UpdateSkillParams : SkillParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/skill";
        const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
}
