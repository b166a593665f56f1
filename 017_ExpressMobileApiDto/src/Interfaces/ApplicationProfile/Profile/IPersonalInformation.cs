/*
 * Read-only contact and address record holding both a Pid and an Id; country and state each come
 * as a nullable code plus a name string.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile
{
    public interface IPersonalInformation
    {
        int Pid { get; }
        int Id { get; }

        string FirstName { get; }
        string MiddleName { get; }
        string LastName { get; }
        string Email { get; }
        string HomePhone { get; }
        string CellPhone { get; }

        string AddressLine1 { get; }
        string AddressLine2 { get; }
        string AddressLine3 { get; }
        string CityName { get; }

        /// <summary>
        /// PersonalInformationParams has these same fields, minus Pid, as settable properties.
        /// </summary>
        int? CountryCode { get; }
        string CountryName { get; }

        string PostalCode { get; }

        int? StateCode { get; }
        string StateName { get; }
    }
}
