/*
 * Whether the privacy view opens from help or from account setup.
 */
namespace Express.ViewModels.Profile.About
{
    public enum PrivacyViewType
    {
        PrivacyViewHelp,
        PrivacyViewSetupAccount
    }
}
