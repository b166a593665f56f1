/*
 * Extension helpers over mobile API DTOs: checks on job assignments, feature settings and service
 * responses, plus conversions from interface types to concrete DTO or parameter types. Several
 * conversions copy by serializing to JSON and deserializing into the target type, so only
 * properties whose names match carry over. The personal-information copy assigns fields explicitly
 * instead. The address builder joins whichever location parts are present into one display line.
 */
using System;
using System.Linq;
using Express.DtoModels;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using Newtonsoft.Json;
using Plugin.Calendars.Abstractions;

namespace Express.Extensions
{
    public static class DtoExtensions
    {
        /// <summary>
        /// An assignment with no end date counts as inactive. One ending today is still active,
        /// because only the date parts of the end and of local now are compared.
        /// </summary>
        public static bool IsJobAssignmentActive(this IAssignedJob assignedJob)
        {
            if (!assignedJob.AssignmentEnd.HasValue)
                return false;

            return assignedJob.AssignmentEnd.Value.Date >= DateTime.Now.Date;
        }

        /// <summary>
        /// Every response must have succeeded, and any response that also implements IHasValue must
        /// carry a value; responses without IHasValue only need to succeed. An empty argument list
        /// returns true.
        /// </summary>
        public static bool ResponsesContainValue(params Response[] responses)
        {
            foreach (var response in responses)
            {
                if (!response.Succeed)
                    return false;

                var integer = response as IHasValue;

                if (integer == null)
                    continue;

                if (!integer.HasValue)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Makes the same checks as the overload above and also reports the Error of the first
        /// failing response. For a response that succeeded but has no value, that is whatever Error
        /// it carries. On success the error is null.
        /// </summary>
        public static bool ResponsesContainValue(out Error error, params Response[] responses)
        {
            foreach (var response in responses)
            {
                if (!response.Succeed)
                {
                    error = response.Error;
                    return false;
                }

                var integer = response as IHasValue;

                if (integer == null)
                    continue;

                if (!integer.HasValue)
                {
                    error = response.Error;
                    return false;
                }
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Copies through a JSON round trip, so properties map by name and any without a
        /// counterpart in CalendarEvent are dropped.
        /// </summary>
        public static CalendarEvent ToCalendarEvent(this CalendarEventDto calendarEvent)
            => JsonConvert.DeserializeObject<CalendarEvent>(JsonConvert.SerializeObject(calendarEvent));

        /// <summary>
        /// Builds a new parameter object from the listed fields only; any other field of the
        /// parameter type keeps its default.
        /// </summary>
        public static PersonalInformationParams Clone(this IPersonalInformation personalInfo)
            => new PersonalInformationParams()
            {
                Id = personalInfo.Id,
                FirstName = personalInfo.FirstName,
                LastName = personalInfo.LastName,
                Email = personalInfo.Email,
                HomePhone = personalInfo.HomePhone,
                CellPhone = personalInfo.CellPhone,
                AddressLine1 = personalInfo.AddressLine1,
                AddressLine2 = personalInfo.AddressLine2,
                AddressLine3 = personalInfo.AddressLine3,
                CityName = personalInfo.CityName,
                CountryCode = personalInfo.CountryCode,
                CountryName = personalInfo.CountryName,
                PostalCode = personalInfo.PostalCode,
                StateCode = personalInfo.StateCode,
                StateName = personalInfo.StateName
            };

        public static DateAvailableDto ToDateAvailableDto(this IDateAvailable dateAvailable)
            => JsonConvert.DeserializeObject<DateAvailableDto>(JsonConvert.SerializeObject(dateAvailable));

        public static MobileApi.Dto.Parameters.TimeCard.TimeCard Clone(this ITimeCard timeCard)
            => JsonConvert.DeserializeObject<MobileApi.Dto.Parameters.TimeCard.TimeCard>(JsonConvert.SerializeObject(timeCard));

        /// <summary>
        /// Missing data counts as active: a null response, a null settings list or no entry for the
        /// feature all yield true. When several entries share the type, the first one decides.
        /// </summary>
        public static bool IsFeatureSettingActive(this IFeatureSettingResponse settingsResponse, FeatureSettingType featureType)
            => settingsResponse?.FeatureSettings?.FirstOrDefault(f => f.FeatureType == featureType)?.IsActive ?? true;

        /// <summary>
        /// A part is appended only when it is non-empty, and each part is followed by ", " except
        /// the state, which is followed by a space before the postcode. The final trim removes
        /// trailing spaces and commas: with city "Springfield", state "IL" and no postcode,
        /// "Springfield, IL " becomes "Springfield, IL"; with only the city, "Springfield, "
        /// becomes "Springfield". A null job gives an empty string.
        /// </summary>
        public static string GetFullJobAddressString(this IAssignedDetailedJob detailedJob, bool withCompanyName)
        {
            string address = string.Empty;

            if (withCompanyName && !string.IsNullOrEmpty(detailedJob?.ClientName))
                address = address + detailedJob.ClientName + ", ";

            if (detailedJob != null)
            {
                if (!string.IsNullOrEmpty(detailedJob.LocationAddressLine1))
                    address = address + detailedJob.LocationAddressLine1 + ", ";

                if (!string.IsNullOrEmpty(detailedJob.LocationAddressLine2))
                    address = address + detailedJob.LocationAddressLine2 + ", ";

                if (!string.IsNullOrEmpty(detailedJob.LocationCity ))
                    address = address + detailedJob.LocationCity + ", ";

                if (!string.IsNullOrEmpty(detailedJob.LocationState))
                    address = address + detailedJob.LocationState + " ";

                if (!string.IsNullOrEmpty(detailedJob.LocationPostCode))
                    address += detailedJob.LocationPostCode;
            }

            address = address.Trim(' ').TrimEnd(',');

            return address;
        }
    }
}
