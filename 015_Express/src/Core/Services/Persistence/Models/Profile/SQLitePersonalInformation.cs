/*
 * Keeps the user's personal information as a SQLite row that implements IPersonalInformation, with
 * a NeedSync column beside the copied profile fields.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.Services.Persistence.Impl.Models;
using SQLite;

namespace Express.Core.Services.Persistence.Models.Profile
{
    public class SQLitePersonalInformation : IPersonalInformation, ISynchronized
    {
        public SQLitePersonalInformation()
        {
        }
        /// <summary>
        /// Copies every profile field from the source, including Id. NeedSync is not copied and
        /// starts false.
        /// </summary>
        public SQLitePersonalInformation(IPersonalInformation personalInformation)
        {
            Id = personalInformation.Id;
            Pid = personalInformation.Pid;
            FirstName = personalInformation.FirstName;
            MiddleName = personalInformation.MiddleName;
            LastName = personalInformation.LastName;
            Email = personalInformation.Email;
            CellPhone = personalInformation.CellPhone;
            HomePhone = personalInformation.HomePhone;
            AddressLine1 = personalInformation.AddressLine1;
            AddressLine2 = personalInformation.AddressLine2;
            AddressLine3 = personalInformation.AddressLine3;
            CityName = personalInformation.CityName;
            CountryCode = personalInformation.CountryCode;
            CountryName = personalInformation.CountryName;
            PostalCode = personalInformation.PostalCode;
            StateCode = personalInformation.StateCode;
            StateName = personalInformation.StateName;
        }

        /// <summary>
        /// Id is the primary key without AutoIncrement, so its value comes from the source.
        /// Inserting a second row with the same Id fails on the key's uniqueness unless an
        /// insert-or-replace is used.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public int Pid { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string CellPhone { get; set; }
        public string HomePhone { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string CityName { get; set; }
        /// <summary>
        /// Country and state codes are nullable ints, so an unknown code is stored as NULL rather
        /// than 0.
        /// </summary>
        public int? CountryCode { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public int? StateCode { get; set; }
        public string StateName { get; set; }
        public bool NeedSync { get; set; }
    }
}
