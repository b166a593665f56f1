/*
 * SQLite-net table models for cached profile data: a preferred contact channel, references,
 * section completion flags, skills and work history. Each has a parameterless constructor the ORM
 * uses to materialize rows and a copy constructor that takes the matching DTO interface. Nested
 * objects use SQLiteNetExtensions TextBlob columns: a concrete value property is serialized into a
 * companion string column. The interface-typed property required by the DTO contract is marked
 * Ignore and only reads that value. Each class chooses its own primary key, which decides whether
 * saving another object hits an existing row or adds one.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Express.Services.Persistence.Impl.Models.Profile
{
    /// <summary>
    /// The copy constructor leaves Id at zero, so the auto-increment key assigns a new row id on
    /// insert.
    /// </summary>
    public class SQLitePreferredCommunicationChannel : IPreferredCommunicationChannel
    {
        public SQLitePreferredCommunicationChannel() { }

        public SQLitePreferredCommunicationChannel(IPreferredCommunicationChannel data)
        {
            PreferredContactMethod = data.PreferredContactMethod;
        }

        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }
        public MobileApi.Dto.Parameters.ApplicationProfile.Enums.ContactType PreferredContactMethod { get; set; }
    }

    /// <summary>
    /// Keyed by the source reference's own Id, so references with the same Id share one row key.
    /// </summary>
    public class SQLiteReference : IReference
    {
        public SQLiteReference() { }

        public SQLiteReference(IReference reference)
        {
            Id = reference.Id;
            Name = reference.Name;
            Company = reference.Company;
            PositionTitle = reference.PositionTitle;
            BusinessPhone = reference.BusinessPhone;
            HomePhone = reference.HomePhone;
            Ext = reference.Ext;
            // The as cast keeps the reference type only when it is a ListItem instance; any other
            // IListItem implementation, or null, leaves the value null.
            ReferenceTypeValue = reference.ReferenceType as MobileApi.Dto.Parameters.Shared.ListItem;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string PositionTitle { get; set; }
        public string BusinessPhone { get; set; }
        public string HomePhone { get; set; }
        public string Ext { get; set; }

        /// <summary>
        /// TextBlob keeps this property out of the table and serializes it into
        /// ReferenceTypeBlobbed, the string column that persists it.
        /// </summary>
        [TextBlob("ReferenceTypeBlobbed")]
        public MobileApi.Dto.Parameters.Shared.ListItem ReferenceTypeValue { get; set; }
        public string ReferenceTypeBlobbed { get; set; }

        /// <summary>
        /// Exposes the blob value through the interface. Setting a value that is not a ListItem
        /// stores null because of the as cast.
        /// </summary>
        [Ignore]
        public MobileApi.Dto.Interfaces.Shared.IListItem ReferenceType { get => ReferenceTypeValue; set => ReferenceTypeValue = value as MobileApi.Dto.Parameters.Shared.ListItem; }
    }

    /// <summary>
    /// The copy constructor always writes Id 1, so every copied sections object shares one key and
    /// the table holds a single record for them.
    /// </summary>
    public class SQLiteSections : ISections
    {
        public SQLiteSections() { }

        public SQLiteSections(ISections sections)
        {
            Id = 1;
            Skills = sections.Skills;
            Agreement = sections.Agreement;
            EmploymentHistory = sections.EmploymentHistory;
            EducationTraining = sections.EducationTraining;
            References = sections.References;
            Availibility = sections.Availibility;
            Progress = sections.Progress;
            WelcomeVideoAvailable = sections.WelcomeVideoAvailable;
            Profile = sections.Profile;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public bool Skills { get; set; }
        public bool EmploymentHistory { get; set; }
        public bool EducationTraining { get; set; }
        public bool References { get; set; }
        public bool Availibility { get; set; }
        public bool Agreement { get; set; }
        public decimal Progress { get; set; }
        public bool WelcomeVideoAvailable { get; set; }
        public bool Profile { get; set; }
    }

    /// <summary>
    /// Keyed by Description, so two skills with the same description share one key.
    /// </summary>
    public class SQLiteSkill : MobileApi.Dto.Interfaces.ApplicationProfile.Skill.ISkill
    {
        public SQLiteSkill() { }

        public SQLiteSkill(MobileApi.Dto.Interfaces.ApplicationProfile.Skill.ISkill skill)
        {
            Description = skill.Description;
            Level = skill.Level;
            YearsOfExperience = skill.YearsOfExperience;
        }

        [PrimaryKey]
        public string Description { get; set; }
        public int Level { get; set; }
        public int YearsOfExperience { get; set; }
    }

    /// <summary>
    /// Copies a work history entry and converts country and state into concrete value objects that
    /// can be stored as text blobs.
    /// </summary>
    public class SQLiteWorkHistory : MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory.IWorkHistory
    {
        public SQLiteWorkHistory() { }

        public SQLiteWorkHistory(MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory.IWorkHistory workHistory)
        {
            Id = workHistory.Id;
            CompanyName = workHistory.CompanyName;
            CompanyCity = workHistory.CompanyCity;
            CompanyCountryValue = GetCountryValue(workHistory.CompanyCountry);
            CompanyStateValue = GetStateValue(workHistory.CompanyState);
            // Depends on CompanyStateValue being set on the line above. When the source gives no
            // state text, the copied state's Name fills it; with neither, the text is null.
            CompanyStateText = workHistory.CompanyStateText ?? CompanyState?.Name;
            CompanyPhone = workHistory.CompanyPhone;
            CompanyProductsServices = workHistory.CompanyProductsServices;
            FromDate = workHistory.FromDate;
            ToDate = workHistory.ToDate;
            StartingJobTitle = workHistory.StartingJobTitle;
            EndingJobTitle = workHistory.EndingJobTitle;
            StartingJobPay = workHistory.StartingJobPay;
            EndingJobPay = workHistory.EndingJobPay;
            TimeInLastPosition = workHistory.TimeInLastPosition;
            Duties = workHistory.Duties;
            ReasonForLeaving = workHistory.ReasonForLeaving;
            SupervisorName = workHistory.SupervisorName;
            SupervisorTitle = workHistory.SupervisorTitle;
            ContactAllowance = workHistory.ContactAllowance;
        }

        /// <summary>
        /// Copies only Id and Name into a new Country, so any ICountry implementation is accepted,
        /// unlike the cast used for references. Null stays null.
        /// </summary>
        private MobileApi.Dto.Parameters.Shared.Country GetCountryValue(MobileApi.Dto.Interfaces.Shared.ICountry country)
        {
            if (country == null) { return null; }
            return new MobileApi.Dto.Parameters.Shared.Country()
            {
                Id = country.Id,
                Name = country.Name
            };
        }

        /// <summary>
        /// Copies states the same way, taking only Id and Name; null stays null.
        /// </summary>
        private MobileApi.Dto.Parameters.Shared.State GetStateValue(MobileApi.Dto.Interfaces.Shared.IState state)
        {
            if (state == null) { return null; }
            return new MobileApi.Dto.Parameters.Shared.State()
            {
                Id = state.Id,
                Name = state.Name
            };
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string CompanyCity { get; set; }

        [TextBlob("CompanyCountryBlobbed")]
        public MobileApi.Dto.Parameters.Shared.Country CompanyCountryValue { get; set; }
        public string CompanyCountryBlobbed { get; set; }
        /// <summary>
        /// A read-only view of the blob value for the interface; Ignore keeps it out of the table.
        /// </summary>
        [Ignore]
        public MobileApi.Dto.Interfaces.Shared.ICountry CompanyCountry => CompanyCountryValue;

        [TextBlob("CompanyStateBlobbed")]
        public MobileApi.Dto.Parameters.Shared.State CompanyStateValue { get; set; }
        public string CompanyStateBlobbed { get; set; }

        [Ignore]
        public MobileApi.Dto.Interfaces.Shared.IState CompanyState => CompanyStateValue;
        public string CompanyStateText { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyProductsServices { get; set; }
        /// <summary>
        /// FromDate and ToDate are stored as the strings received; no date parsing happens here.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string StartingJobTitle { get; set; }
        public string EndingJobTitle { get; set; }
        public string StartingJobPay { get; set; }
        public string EndingJobPay { get; set; }
        public string TimeInLastPosition { get; set; }
        public string Duties { get; set; }
        public string ReasonForLeaving { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorTitle { get; set; }
        public bool ContactAllowance { get; set; }
    }
}
