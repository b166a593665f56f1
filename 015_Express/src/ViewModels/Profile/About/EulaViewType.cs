/*
 * Whether the EULA view opens from help or from account setup.
 */
namespace Express.ViewModels.Profile.About
{
    public enum EulaViewType
    {
        EulaViewHelp,
        EulaViewSetupAccount
    }
}
