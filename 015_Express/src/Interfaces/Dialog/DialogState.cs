/*
 * Six dialog states passed as the mode to IStandardDialog's Show overloads.
 */
namespace Express.Interfaces.Dialog
{
    public enum DialogState
    {
        FriendlyMessage,
        Ok,
        Error,
        Dismiss,
        Spinner,
        HUDDismissible
    }
}
