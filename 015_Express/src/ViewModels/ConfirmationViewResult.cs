/*
 * Choice returned from a confirmation view: none, build profile or return to listings.
 */
namespace Express.ViewModels
{
    public enum ConfirmationViewResult
    {
        None,
        BuildYourProfile,
        ReturnToJobListings
    }
}
