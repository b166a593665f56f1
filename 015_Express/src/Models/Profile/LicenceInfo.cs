/*
 * Describes a package's licence with its id, authors, description, title and licence Uri.
 */
using System;

namespace Express.Models.Profile
{
	public class LicenceInfo
	{
		public string PackageId { get; set; }
		public string Authors { get; set; }
		public string Description { get; set; }
		public Uri LicenseUrl { get; set; }
		public string Title { get; set; }
	}
}
