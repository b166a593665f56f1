/*
 * Stores the user's preferred-availability answers as a single SQLite-net row keyed by the source
 * Id. Two constructors fill the same columns, one from the IAvailability interface and one from
 * the AvailabilityParams request type. They differ only in how the referral source becomes a
 * ListItem. Shift, weekday, overtime and employment-type answers are plain bool columns, and
 * income and staffing-service answers are strings. The referral source is serialized to text in
 * ReferralSourceBlobbed, and NeedSync from ISynchronized is not set by either constructor.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.Profile
{
    internal class SQLitePreferredAvailability : IAvailability, ISynchronized
    {
        public SQLitePreferredAvailability()
        {
        }

        /// <summary>
        /// Copies every interface field. This list and the AvailabilityParams constructor below
        /// must stay in step, because a field added to only one of them is left at its default by
        /// the other path.
        /// </summary>
        public SQLitePreferredAvailability(IAvailability availability)
        {
            Id = availability.Id;
            CurrentlyEmployed = availability.CurrentlyEmployed;
            MinimumIncome = availability.MinimumIncome;
            EmploymentTypeEither = availability.EmploymentTypeEither;
            EmploymentTypePartTime = availability.EmploymentTypePartTime;
            EmploymentTypeFullTime = availability.EmploymentTypeFullTime;
            Overtime = availability.Overtime;
            Sunday = availability.Sunday;
            Saturday = availability.Saturday;
            Friday = availability.Friday;
            Thursday = availability.Thursday;
            Wednesday = availability.Wednesday;
            Tuesday = availability.Tuesday;
            Monday = availability.Monday;
            TwelveHourShift = availability.TwelveHourShift;
            RotatingShift = availability.RotatingShift;
            MidnightShift = availability.MidnightShift;
            EveningShift = availability.EveningShift;
            DayShift = availability.DayShift;
            RecentApplications = availability.RecentApplications;
            // Direct cast, so availability.ReferralSource must be null or a ListItem, otherwise
            // the constructor throws InvalidCastException. The ReferralSource setter uses 'as' and
            // stores null instead.
            ReferralSourceValue = (ListItem) availability.ReferralSource;
            StaffingServiceCompanies = availability.StaffingServiceCompanies;
            StaffingServiceNames = availability.StaffingServiceNames;
            StaffingService = availability.StaffingService;
            ExpectedIncome = availability.ExpectedIncome;
        }

        /// <summary>
        /// Builds the row from request parameters and fills the same columns as the interface
        /// constructor.
        /// </summary>
        public SQLitePreferredAvailability(AvailabilityParams availability)
        {
            Id = availability.Id;
            CurrentlyEmployed = availability.CurrentlyEmployed;
            MinimumIncome = availability.MinimumIncome;
            EmploymentTypeEither = availability.EmploymentTypeEither;
            EmploymentTypePartTime = availability.EmploymentTypePartTime;
            EmploymentTypeFullTime = availability.EmploymentTypeFullTime;
            Overtime = availability.Overtime;
            Sunday = availability.Sunday;
            Saturday = availability.Saturday;
            Friday = availability.Friday;
            Thursday = availability.Thursday;
            Wednesday = availability.Wednesday;
            Tuesday = availability.Tuesday;
            Monday = availability.Monday;
            TwelveHourShift = availability.TwelveHourShift;
            RotatingShift = availability.RotatingShift;
            MidnightShift = availability.MidnightShift;
            EveningShift = availability.EveningShift;
            DayShift = availability.DayShift;
            RecentApplications = availability.RecentApplications;
            // Assigned without a cast, so AvailabilityParams.ReferralSource must already be
            // assignable to ListItem.
            ReferralSourceValue = availability.ReferralSource;
            StaffingServiceCompanies = availability.StaffingServiceCompanies;
            StaffingServiceNames = availability.StaffingServiceNames;
            StaffingService = availability.StaffingService;
            ExpectedIncome = availability.ExpectedIncome;
        }

        /// <summary>
        /// No AutoIncrement, so the Id copied from the source decides which row is written. Saving
        /// again with the same Id targets the same row.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        public bool CurrentlyEmployed { get; set; }
        public string MinimumIncome { get; set; }
        public string ExpectedIncome { get; set; }
        public bool StaffingService { get; set; }
        public string StaffingServiceNames { get; set; }
        public string StaffingServiceCompanies { get; set; }
        public string RecentApplications { get; set; }
        public bool DayShift { get; set; }
        public bool EveningShift { get; set; }
        public bool MidnightShift { get; set; }
        public bool RotatingShift { get; set; }
        public bool TwelveHourShift { get; set; }
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public bool Sunday { get; set; }
        public bool Overtime { get; set; }
        public bool EmploymentTypeFullTime { get; set; }
        public bool EmploymentTypePartTime { get; set; }
        public bool EmploymentTypeEither { get; set; }

        /// <summary>
        /// Kept as text in ReferralSourceBlobbed by SQLiteNetExtensions. It is filled only when
        /// rows are read and written through the extension's child-aware calls.
        /// </summary>
        [TextBlob(nameof(ReferralSourceBlobbed))]
        public ListItem ReferralSourceValue { get; set; }

        public string ReferralSourceBlobbed { get; set; }


        [Ignore]
        public IListItem ReferralSource
        {
            get => ReferralSourceValue;
            // 'as ListItem' turns any other IListItem implementation into null instead of
            // throwing.
            set => ReferralSourceValue = value as ListItem;
        }

        /// <summary>
        /// Neither constructor sets this flag, so it starts false.
        /// </summary>
        public bool NeedSync { get; set; }
    }
}
