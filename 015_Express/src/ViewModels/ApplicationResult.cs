/*
 * Outcome of an application flow: canceled, none, build profile or success.
 */
namespace Express.ViewModels
{
    public enum ApplicationResult
    {
        Canceled,
        None,
        BuildYourProfile,
        Success
    }
}
