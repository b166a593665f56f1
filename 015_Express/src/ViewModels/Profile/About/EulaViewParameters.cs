/*
 * Carries the EULA view mode and names the request code for its result.
 */
namespace Express.ViewModels.Profile.About
{
    public class EulaViewParameters
    {
		public const string EulaRequestCode = "EulaRequestCode";
		public EulaViewType ViewType { get; set; }
	}
}
