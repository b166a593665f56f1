/*
 * Data model for a work-availability answer set. It holds weekday and shift-type flags,
 * employment-type flags and several free-text answers such as income and staffing service details,
 * which are kept as plain strings with no parsing or checks. It has no behavior of its own.
 * Json.NET fills it, and the converter attribute supplies a concrete type for the one
 * interface-typed property.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Profile
{
    public class Availability : IAvailability
    {
        public bool CurrentlyEmployed { get; set; }
        public bool DayShift { get; set; }
        public bool EmploymentTypeEither { get; set; }
        public bool EmploymentTypeFullTime { get; set; }
        public bool EmploymentTypePartTime { get; set; }
        public bool EveningShift { get; set; }
        public string ExpectedIncome { get; set; }
        public string ExpectedWorkType { get; set; }
        public bool Friday { get; set; }
        public int Id { get; set; }
        public bool MidnightShift { get; set; }
        public string MinimumIncome { get; set; }
        public bool Monday { get; set; }
        public bool Overtime { get; set; }
        public string RecentApplications { get; set; }
        public bool RotatingShift { get; set; }
        public bool Saturday { get; set; }
        public bool StaffingService { get; set; }
        public string StaffingServiceCompanies { get; set; }
        public string StaffingServiceNames { get; set; }
        public bool Sunday { get; set; }
        public bool Thursday { get; set; }
        public bool Tuesday { get; set; }
        public bool TwelveHourShift { get; set; }
        public bool Wednesday { get; set; }

        /// <summary>
        /// Json.NET cannot create an interface instance by itself, so this converter names ListItem
        /// as the concrete type to read into the IListItem property.
        /// </summary>
        [JsonConverter(typeof(InterfaceTypeConverter<ListItem>))]
        public IListItem ReferralSource { get; set; }
    }
}
