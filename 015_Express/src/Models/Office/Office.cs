/*
 * Data for one office as used in office search results: address parts, contact details, opening
 * hours, job count, language, tracking status and images. Coordinates and Images are
 * interface-typed and carry Json.NET converters that name the concrete Coordinates and
 * OfficeImages classes.
 */
using System;
using Express.Services.Data;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Newtonsoft.Json;

namespace Express.Models.Office
{
	public class Office : IOffice
	{
		public string OfficeUrl { get; set; }
		public string AddressLine1 { get; set; }
		public string AddressLine2 { get; set; }
		public string AddressLine3 { get; set; }
		public string CityName { get; set; }
		public string EmailAddress { get; set; }

		[JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
		public ICoordinates Coordinates { get; set; }
		public string OfficeName { get; set; }
		public string OfficePhone { get; set; }
		public string PostalCode { get; set; }
		/// <summary>
		/// SearchHandler.ExtendAppliedOffices uses this value as the key to match an office with
		/// its tracked entry.
		/// </summary>
		public int SiteCtlNum { get; set; }
		public string StateAbbr { get; set; }
		public string StateName { get; set; }
		public string OpeningHours { get; set; }
		public int JobsAvailableNumber { get; set; }
		public PrimaryLanguage PrimaryLanguage { get; set; }
        public TrackedOfficeStatus TrackedOfficeStatus { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<OfficeImages>))]
        public IOfficeImages Images { get; set; }

		/// <summary>
		/// SearchHandler.ExtendAppliedOffices fills this from the tracked office with the same
		/// SiteCtlNum, and sets it to null when no tracked office matches.
		/// </summary>
		public DateTime? AppliedAt { get; set; }
	}
}
