/*
 * One employer entry in an application profile's work history. Country and state are
 * interface-typed and use converters given the concrete Country and State classes, while
 * CompanyStateText carries the state as plain text next to CompanyState.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.Data;
using Express.MobileApi.Dto.Parameters.Shared;
using Newtonsoft.Json;

namespace Express.Core.Models.Profile
{
    public class WorkHistory : IWorkHistory
    {
        public string CompanyCity { get; set; }
        public string CompanyName { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyProductsServices { get; set; }
        [JsonConverter(typeof(InterfaceTypeConverter<Country>))]
        public ICountry CompanyCountry { get; set; }
        [JsonConverter(typeof(InterfaceTypeConverter<State>))]
        public IState CompanyState { get; set; }
        public string CompanyStateText { get; set; }
        public string CompanyZipCode { get; set; }
        public bool ContactAllowance { get; set; }
        public string Duties { get; set; }
        public string EndingJobPay { get; set; }
        public string EndingJobTitle { get; set; }
        /// <summary>
        /// FromDate, ToDate, both pay values and TimeInLastPosition are plain strings, so this
        /// class applies no date or number format and passes the text through as received.
        /// </summary>
        public string FromDate { get; set; }
        public int Id { get; set; }
        public string ReasonForLeaving { get; set; }
        public string StartingJobPay { get; set; }
        public string StartingJobTitle { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorTitle { get; set; }
        public string TimeInLastPosition { get; set; }
        public string ToDate { get; set; }
    }
}
