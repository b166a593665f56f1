/*
 * Holds the background, banner and profile image links of an office as strings.
 */
using Express.MobileApi.Dto.Interfaces.Office;
using Express.Services.Data;

namespace Express.Models.Office
{
	public class OfficeImages : IOfficeImages
	{
		public string Background { get; set; }
		public string Banner { get; set; }
		public string Profile { get; set; }
	}
}
