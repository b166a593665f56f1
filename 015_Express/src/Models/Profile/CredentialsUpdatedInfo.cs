/*
 * Carries a single flag that reports whether credentials were updated.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;

namespace Express.Models.Profile
{
	public class CredentialsUpdatedInfo : ICredentialsUpdatedInfo
	{
		public bool CredentialsUpdated { get; set; }
	}
}
