/*
 * Whether the profile view is in its logged-out or logged-in state.
 */
namespace Express.ViewModels.Profile
{
    public enum ProfileViewStatus
    {
        LoggedOut,
        LoggedIn,
    }
}
