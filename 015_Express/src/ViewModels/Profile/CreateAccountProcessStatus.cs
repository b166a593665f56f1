/*
 * Steps of account creation, from start through personal information updated.
 */
namespace Express.ViewModels.Profile
{
    public enum CreateAccountProcessStatus
    {
        Start,
        AccountCreated,
        SignedIn,
        UpdatedPersonalInformations
    }
}
