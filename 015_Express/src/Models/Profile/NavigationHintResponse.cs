/*
 * Carries a NavigationHint value with a key and a first shift date that is null when absent.
 */
using System;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.Models.Profile
{
	public class NavigationHintResponse : INavigationHint
	{
		public NavigationHint NavigationHintValue { get; set; }
		public string Key { get; set; }
		public DateTime? FirstShiftDate { get; set; }
	}
}
