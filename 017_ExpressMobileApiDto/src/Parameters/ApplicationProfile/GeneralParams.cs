/*
 * Request definitions for the applicant-profile part of the mobile API. Each class fixes a
 * relative endpoint address and an HTTP verb, and carries the values a caller sets before sending.
 * Members marked JsonIgnore (Endpoint, HttpMethod, Headers) stay out of Newtonsoft JSON output, so
 * what serializes is Force plus each class's own data and that of any abstract base it inherits.
 * Many addresses are shared by a GET class and a PUT or POST class, and most GET forms append the
 * instance's QueryString() result. Path templates such as {Id} and {ItemTypeId} are filled from
 * properties each time Endpoint is read, so those properties must be set first.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    /// <summary>
    /// PUT to the agreements address. The body carries Force and the two nullable flags. The flags
    /// stay null unless set, unlike the non-nullable Force, which defaults to false.
    /// </summary>
    public class AgreementParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/agreements";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        /// <summary>
        /// Not serialized; holds per-request headers and stays null until a caller assigns a
        /// dictionary.
        /// </summary>
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        /// <summary>
        /// Force has no JsonIgnore, so it is written into the JSON body alongside the request data.
        /// </summary>
        public bool Force { get; set; }
        public bool? IsAuthorized { get; set; }
        public bool? MeetsAgeRequirement { get; set; }
    }
    
    /// <summary>
    /// One site's availability entry, sent as an element of
    /// UpdateDatesAvailableParams.AvailabilityDates. Today and Tomorrow are independent flags, so
    /// both may be true at once.
    /// </summary>
    public class DateAvailableDto : IDateAvailable
    {
        public string OfficeName { get; set; }
        public int SiteCtlNum { get; set; }
        public int Pid { get; set; }
        public bool Today { get; set; }
        public bool Tomorrow { get; set; }
    }

    /// <summary>
    /// GET counterpart of AgreementParams on the same address. A GET has no body, so Endpoint
    /// appends the instance's QueryString() result to the shared address.
    /// </summary>
    public class GetAgreementParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/agreements";
        private const HttpMethod Method = HttpMethod.Get;
        
        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }
    
    /// <summary>
    /// GET on the availability address; AvailabilityParams PUTs to the same path.
    /// </summary>
    public class AvailabilityCheckParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/availability";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// PUT body describing a candidate's work preferences. Every flag below is a non-nullable bool
    /// defaulting to false, so an unset flag cannot be told apart from an explicit false.
    /// </summary>
    public class AvailabilityParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/availability";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public int Id { get; set; }
        public bool CurrentlyEmployed { get; set; }
        /// <summary>
        /// Income figures are strings, so this class enforces no numeric format or range.
        /// </summary>
        public string MinimumIncome { get; set; }
        public string ExpectedIncome { get; set; }
        public bool StaffingService { get; set; }
        /// <summary>
        /// Names and companies are single strings rather than lists, and nothing here checks them
        /// against the StaffingService flag.
        /// </summary>
        public string StaffingServiceNames { get; set; }
        public string StaffingServiceCompanies { get; set; }
        public ListItem ReferralSource { get; set; }
        public string RecentApplications { get; set; }
        public bool DayShift { get; set; }
        public bool EveningShift { get; set; }
        public bool MidnightShift { get; set; }
        public bool RotatingShift { get; set; }
        public bool TwelveHourShift { get; set; }
        /// <summary>
        /// One bool per weekday; any combination, including none, is accepted here.
        /// </summary>
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public bool Sunday { get; set; }
        public bool Overtime { get; set; }
        /// <summary>
        /// The three employment-type flags are separate bools, and nothing here keeps them mutually
        /// exclusive.
        /// </summary>
        public bool EmploymentTypeFullTime { get; set; }
        public bool EmploymentTypePartTime { get; set; }
        public bool EmploymentTypeEither { get; set; }
    }

    /// <summary>
    /// PUT of a single enum value to the education history address; GetCompletedHighSchoolParams
    /// reads from the same path.
    /// </summary>
    public class CompletedHighSchoolParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/educationhistory";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public HighSchoolGraducateTypes HighSchoolGraducateTypes { get; set; }
    }

    /// <summary>
    /// GET form of the education history address, with the QueryString() result appended.
    /// </summary>
    public class GetCompletedHighSchoolParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/educationhistory";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// POST creating a reference. The body holds every ReferenceParamsBase field plus Force,
    /// including Id, which stays 0 unless set.
    /// </summary>
    public class CreateReferenceParams : ReferenceParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/reference";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// POST whose body is the SkillParamsBase fields plus Force.
    /// </summary>
    public class CreateSkillParams : SkillParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/skill";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// POST whose body is the WorkHistoryParamsBase fields plus Force.
    /// </summary>
    public class CreateWorkHistoryParams : WorkHistoryParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/workhistory";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// Removal goes by POST to a separate remove path, and the skill is identified by its
    /// Description text rather than a numeric id.
    /// </summary>
    public class DeleteSkillParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/skill/remove";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// POST adding an education entry. SingleEducationHistoryItemParams shares the same field base
    /// but PUTs to a path keyed by ItemType.
    /// </summary>
    public class EducationHistoryItemParams : EducationHistoryItemParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/educationhistoryitem";
        private const HttpMethod Method = HttpMethod.Post;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Post;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// Field set shared by the POST and PUT education-history requests. Dates are plain strings, so
    /// no date format is checked here.
    /// </summary>
    public abstract class EducationHistoryItemParamsBase
    {
        public int Id { get; set; }
        public string CompletionDate { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Institution { get; set; }
        /// <summary>
        /// ItemType also supplies the path segment of SingleEducationHistoryItemParams, through its
        /// integer value.
        /// </summary>
        public EducationLevel ItemType { get; set; }
        public ListItem Degree { get; set; }
        public ListItem Subject { get; set; }
        
    }

    /// <summary>
    /// Unlike most GET requests here, Endpoint is the bare address with no QueryString() result
    /// appended.
    /// </summary>
    public class GetDatesAvailableParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/datesavailable";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// GET on the same address that EducationHistoryItemParams POSTs to, with the QueryString()
    /// result appended.
    /// </summary>
    public class GetEducationHistoryItemParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/educationhistoryitem";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the level unset, unlike ItemType on the base class.
        /// </summary>
        public EducationLevel? ItemLevel { get; set; }
    }

    /// <summary>
    /// GET counterpart of PreferredCommunicationChannelParams on the same address.
    /// </summary>
    public class GetPreferredCommunicationChannelParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/preferredcommunicationchannel";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// GET of personal information; the address is followed by the QueryString() result.
    /// </summary>
    public class GetProfileParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/personalinformation";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    public class GetProfileUpdatedCredentialsInfoParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/updated-credentials-info";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// Another GET whose Endpoint omits the QueryString() result.
    /// </summary>
    public class GetUserPrimaryLanguageParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/primaryLanguage";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// PUT of the dates available. AvailabilityDates is null until assigned, and each element is a
    /// DateAvailableDto.
    /// </summary>
    public class UpdateDatesAvailableParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/datesavailable";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public IEnumerable<DateAvailableDto> AvailabilityDates { get; set; }
    }

    /// <summary>
    /// PUT to a path built from the inherited Id: Id 42 gives api/profile/reference/42, and an
    /// unset Id gives api/profile/reference/0. Id also stays in the body.
    /// </summary>
    public class UpdateReferenceParams : ReferenceParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/reference/{Id}";
        private const HttpMethod Method = HttpMethod.Put;

        /// <summary>
        /// Rebuilt on every read, so changing Id after construction changes the address.
        /// </summary>
        [JsonIgnore] public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// DELETE keyed by Id in the path. Id and Force have no JsonIgnore, so they would still
    /// serialize if a body were written.
    /// </summary>
    public class RemoveReferenceParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/reference/{Id}";
        private const HttpMethod Method = HttpMethod.Delete;

        [JsonIgnore] public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Delete;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// Same pattern for work history: Id 7 yields api/profile/workhistory/7.
    /// </summary>
    public class RemoveWorkHistoryParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/workhistory/{Id}";
        private const HttpMethod Method = HttpMethod.Delete;

        [JsonIgnore] public string Endpoint => EndpointAddress.Replace("{Id}", Id.ToString());
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Delete;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// GET of profile sections; Force is its only member beyond the JsonIgnore ones.
    /// </summary>
    public class GetSectionsParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/sections";
        private const HttpMethod Method = HttpMethod.Get;

        [JsonIgnore] public string Endpoint => EndpointAddress + this.QueryString();
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Get;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
    }

    /// <summary>
    /// PUT whose path segment is the enum's integer value. If ItemType's underlying value were 3,
    /// Endpoint would read api/profile/educationhistoryitem/3.
    /// </summary>
    public class SingleEducationHistoryItemParams : EducationHistoryItemParamsBase, IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/educationhistoryitem/{ItemTypeId}";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore] public string Endpoint => EndpointAddress.Replace("{ItemTypeId}", ItemTypeId.ToString());
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        /// <summary>
        /// Read-only and not JsonIgnore'd, so Newtonsoft writes it into the body next to ItemType.
        /// Casting an undefined enum value still yields its raw integer.
        /// </summary>
        public int ItemTypeId => (int) ItemType;
    }

    /// <summary>
    /// PUT of the chosen contact method, an enum value sent in the body.
    /// </summary>
    public class PreferredCommunicationChannelParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/preferredcommunicationchannel";
        private const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore] public string Endpoint => EndpointAddress;
        [JsonIgnore] public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore] public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public ContactType PreferredContactMethod { get; set; }
    }

    /// <summary>
    /// Reference fields shared by the create and update requests. The phone numbers and extension
    /// are free strings with no format checks here.
    /// </summary>
    public abstract class ReferenceParamsBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public ListItem ReferenceType { get; set; }
        public string PositionTitle { get; set; }
        public string BusinessPhone { get; set; }
        public string HomePhone { get; set; }
        public string Ext { get; set; }
    }
}
