/*
 * Describes one office: its SiteCtlNum id, name, address lines, contact details, opening hours,
 * count of available jobs, primary language, images and tracking state.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Interfaces.Office
{
    public interface IOffice
    {
        int SiteCtlNum { get; }
        string OfficeName { get; }
        string OfficeUrl { get; }        
        ICoordinates Coordinates { get; }
        string AddressLine1 { get; }
        string AddressLine2 { get; }
        string AddressLine3 { get; }
        string PostalCode { get; }
        string CityName { get; }
        string StateAbbr { get; }
        string StateName { get; }
        string OfficePhone { get; }
        string EmailAddress { get; }
        string OpeningHours { get; }
        int JobsAvailableNumber { get; }        
        PrimaryLanguage PrimaryLanguage { get; }

        /// <summary>
        /// A flags value, so Saved and Applied can both be set at once, giving 3.
        /// </summary>
        TrackedOfficeStatus TrackedOfficeStatus { get; }

        IOfficeImages Images { get; }

        /// <summary>
        /// AppliedAt is the only settable member of this interface, and it is nullable.
        /// </summary>
        DateTime? AppliedAt { get; set; }
    }
}
