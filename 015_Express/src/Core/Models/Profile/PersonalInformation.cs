/*
 * Profile contact and address data. It can be built empty or copied field by field from
 * PersonalInformationParams. Country and state each appear as a nullable numeric code next to a
 * name string, and nothing here checks that the two agree.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;

namespace Express.Core.Models.Profile
{
    public class PersonalInformation : IPersonalInformation
    {
        /// <summary>
        /// Pid is set only through this property. The copy constructor does not touch it, so it
        /// stays 0 unless assigned afterwards.
        /// </summary>
        public int Pid { get; set; }
        public int Id { get; set; }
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
        public int? CountryCode { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public int? StateCode { get; set; }
        public string StateName { get; set; }

        /// <summary>
        /// Keeps a parameterless constructor next to the copy constructor, so object initializers
        /// and deserialization can still create an empty instance.
        /// </summary>
        public PersonalInformation()
        {
        }

        /// <summary>
        /// Copies every field from the params object except Pid. The argument must not be null, or
        /// the first read throws NullReferenceException.
        /// </summary>
        public PersonalInformation(PersonalInformationParams personalInformationParams)
        {
            Id = personalInformationParams.Id;
            FirstName = personalInformationParams.FirstName;
            MiddleName = personalInformationParams.MiddleName;
            LastName = personalInformationParams.LastName;
            Email = personalInformationParams.Email;
            CellPhone = personalInformationParams.CellPhone;
            HomePhone = personalInformationParams.HomePhone;
            AddressLine1 = personalInformationParams.AddressLine1;
            AddressLine2 = personalInformationParams.AddressLine2;
            AddressLine3 = personalInformationParams.AddressLine3;
            CityName = personalInformationParams.CityName;
            CountryCode = personalInformationParams.CountryCode;
            CountryName = personalInformationParams.CountryName;
            PostalCode = personalInformationParams.PostalCode;
            StateCode = personalInformationParams.StateCode;
            StateName = personalInformationParams.StateName;
        }
    }
}
