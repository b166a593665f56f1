/*
 * Result of the preferred contact method screen: none or build your profile.
 */
namespace Express.ViewModels.PreferredContactMethod
{
    public enum PreferredContactMethodResult
    {
        None,
        BuildYourProfile,
    }
}
