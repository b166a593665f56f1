/*
 * Carries the privacy view mode and names its request code.
 */
namespace Express.ViewModels.Profile.About
{
    public class PrivacyViewParameters
    {
		public const string PrivacyRequestCode = "PrivacyRequestCode";
		public PrivacyViewType ViewType { get; set; }
	}
}
