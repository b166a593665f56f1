/*
 * Wraps an office search result for display, reading the coordinates, name, opening hours and
 * address parts from the response held by the base class. The tracked office status is copied into
 * a local field when the model is built, so it can later be replaced and its display name and
 * color refreshed together. A line about the submitted application is built only when the response
 * carries an applied date.
 */
using System;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Models.GoogleApi;
using Express.Models.Shared;
using Splat;

namespace Express.ViewModels.Search
{
    public class OfficeResponseViewModel : BaseSearchResponseViewModel<IOffice>
    {
        private string _mainOfficeImagePath;
        /// <summary>
        /// Local status copy, seeded from the response and replaceable later without changing the
        /// response itself.
        /// </summary>
        private TrackedOfficeStatus _localOfficeStatus;

        public override ICoordinates Coordinates => Response.Coordinates;

        public override string Title => Response.OfficeName;

        public string AddressLine1 => GetAddressLine1();

        public string AddressLine2 => GetAddressLine2();

        public string MainOfficeImagePath
        {
            get => _mainOfficeImagePath;
            set
            {
                _mainOfficeImagePath = value;
                RaisePropertyChanged(() => MainOfficeImagePath);
            }
        }

        public string OpeningHours => Response.OpeningHours;

        public string OfficeStatusName => OfficeStateHelper.GetCurrentName(OfficeStatus);

        public SplatColor OfficeStatusColor => OfficeStateHelper.GetCurrentColor(OfficeStatus);

        public TrackedOfficeStatus OfficeStatus
        {
            get => _localOfficeStatus;
            // The status name and color are computed from this value, so their change
            // notifications are raised too; otherwise bound views would keep the old label and
            // color.
            set
            {
                _localOfficeStatus = value;
                RaisePropertyChanged(() => OfficeStatus);
                RaisePropertyChanged(() => OfficeStatusName);
                RaisePropertyChanged(() => OfficeStatusColor);
            }
        }
          
        public bool HasApplicationInformation => Response.AppliedAt.HasValue;

        public string ApplicationInformation => GetApplicationInformation();

        public OfficeResponseViewModel(IOffice response,
                                       DistanceWithSource distance,
                                       Action<bool> action,
                                       SearchResponseViewModelUsage usage,
                                       bool selected = false)
            : base(response, distance, action, usage, selected)
        {
            // Goes through the property setter so all three notifications fire with the initial
            // status.
            OfficeStatus = response.TrackedOfficeStatus;
        }

        /// <summary>
        /// Joins the two street lines, e.g. "12 Main St" and "Suite 4" give "12 Main St, Suite 4";
        /// an empty second line adds no comma.
        /// </summary>
        private string GetAddressLine1()
        {
            var addressLine1 = Response.AddressLine1;

            if (!string.IsNullOrEmpty(Response.AddressLine2))
                addressLine1 += $", {Response.AddressLine2}";

            return addressLine1;
        }

        /// <summary>
        /// Builds city, state and postal code, e.g. "Austin", "TX", "78701" give "Austin, TX
        /// 78701"; each empty part is skipped along with its separator.
        /// </summary>
        private string GetAddressLine2()
        {
            var addressLine2 = Response.CityName;

            if (!string.IsNullOrEmpty(Response.StateAbbr))
                addressLine2 += $", {Response.StateAbbr}";

            if (!string.IsNullOrEmpty(Response.PostalCode))
                addressLine2 += $" {Response.PostalCode}";
            
            return addressLine2;
        }

        private string GetApplicationInformation()
        {
            if (Response.AppliedAt.HasValue)
            {
                var formattedDate = Response.AppliedAt.Value.DefaultMonthDayYearDateFormatWithSlashes();
                return GetTranslation("ApplicationSubmitted") + ": " + formattedDate;
            }

            // With no applied date the result is null, matching HasApplicationInformation being
            // false.
            return null;
        }
    }
}
