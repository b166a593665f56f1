/*
 * Read-only contract for a candidate's availability answers: income and staffing fields as free
 * strings, a referral source taken from a lookup list, and one boolean flag per shift type,
 * weekday and employment type.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability
{
    public interface IAvailability
    {
        int Id { get; }
        bool CurrentlyEmployed { get; }
        string MinimumIncome { get; }
        string ExpectedIncome { get;}
        bool StaffingService { get; }
        string StaffingServiceNames { get; }
        string StaffingServiceCompanies { get; }
        /// <summary>
        /// Same IListItem type that IReferralSourceResponse returns in its Items.
        /// </summary>
        IListItem ReferralSource { get; }
        string RecentApplications { get; }
        bool DayShift { get; }
        bool EveningShift { get; }
        bool MidnightShift { get; }
        bool RotatingShift { get; }
        bool TwelveHourShift { get; }
        bool Monday { get; }
        bool Tuesday { get; }
        bool Wednesday { get; }
        bool Thursday { get; }
        bool Friday { get; }
        bool Saturday { get; }
        bool Sunday { get; }
        bool Overtime { get; }
        /// <summary>
        /// The three employment-type flags are independent; nothing here makes them exclusive.
        /// </summary>
        bool EmploymentTypeFullTime { get; }
        bool EmploymentTypePartTime { get; }
        bool EmploymentTypeEither { get; }
    }
}
